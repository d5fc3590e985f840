namespace Assets.Scripts.Inventory.UIControler
{
    // Published on the message broker after items were exchanged, so item pages redraw.
    public class RefreshPageEvent
    {
    }
}
