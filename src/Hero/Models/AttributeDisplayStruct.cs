namespace Hero.Models
{
    public class AttributeDisplayStruct
    {
        public float numbericValue;
        public string value;
        public string unit;
        public bool isMax;
    }
}
