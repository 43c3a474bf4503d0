namespace LedGraphics
{
    /// <summary>
    /// Effects that GifEdit.Call builds
    /// </summary>
    public enum GifType
    {
        ZoonSpin,
    }
}
