namespace CongSyvazaChien.TowerSystem.UiControler
{
    public class CTEventSkillLevelUp
    {
    }
}
