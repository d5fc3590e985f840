namespace DradaNo.Base.Logics
{
    // A sub-event of a seasonal event.
    public interface IGOESubEvent
    {
    }
}
