/// <summary>
/// Fixed 2048 by 1536 reference resolution that the scaling components divide the real screen size
/// by.
/// </summary>
public static class Resolution
{
    private static float _width = 2048;
    private static float _height = 1536;

    public static float Width
    {
        get { return _width; }
    }

    public static float Height
    {
        get { return _height; }
    }
}
