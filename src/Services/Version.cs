/*
 * Plain data holder for a version record: numeric code, name and description.
 */
namespace Services
{
    using Newtonsoft.Json;

    public class Version {
        public int code;
        public string name;
        public string desc;
    }

}
