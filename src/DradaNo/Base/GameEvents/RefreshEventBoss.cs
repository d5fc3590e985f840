/*
 * Empty marker message type that carries no data.
 */
namespace DradaNo.Base.GameEvents
{
    public class RefreshEventBoss 
    { }
}
