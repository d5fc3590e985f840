namespace Tutorial
{
    // Where the tutorial finger points from; the other tutorials pass the same values as numbers.
    public enum RotateDirection
    {
        None = 0,
        Top = 1,
        TopRight = 2,
        Right = 3,
        BottomRight = 4,
        Bottom = 5,
        BottomLeft = 6,
        Left = 7,
        TopLeft = 8,
        TopLeft0 = 9,
    }
}
