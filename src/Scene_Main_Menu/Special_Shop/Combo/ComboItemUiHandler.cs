namespace Scene_Main_Menu.Special_Shop.Combo
{

    class ComboItemUiHandler
    {

    }
}
