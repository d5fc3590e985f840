namespace Tutorial
{
    // Where the tutorial finger points from; the other tutorials pass their directions as numbers.
    public enum RotateDirection
    {
        None = 0,
        TopLeft = 8,
        TopLeft0 = 9,
    }
}
