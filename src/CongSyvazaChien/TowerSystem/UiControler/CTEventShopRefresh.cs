namespace CongSyvazaChien.TowerSystem.UiControler
{
    public class CTEventShopRefresh
    {
    }
}
