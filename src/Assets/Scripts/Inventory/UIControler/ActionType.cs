namespace Assets.Scripts.Inventory.UIControler
{
    // What a click on an item icon asks for.
    public enum ActionType
    {
        None,
        ShowPopupItemDetail,
    }
}
