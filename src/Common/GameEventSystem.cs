// Turns the UI input on and off (the back key follows it through ApplicationHandler).
public static class GameEventSystem
{
    public static bool Enable { get; set; } = true;
}
