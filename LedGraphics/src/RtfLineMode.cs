namespace LedGraphics
{
    /// <summary>
    /// How RtfToBmpTool lays RTF text out into pages
    /// </summary>
    public enum RtfLineMode
    {
        Default,
        MultiLine,
        SingleLine,
        AllSingle,
        VerticalContinuous,
    }
}
