namespace LedGraphics
{
    /// <summary>
    /// 表盘指针种类, in the order of DrawDial.HandTypeList
    /// </summary>
    public enum HandType
    {
        Default,
        Line,
        Hand,
        Mode1,
        Mode2,
        Mode3,
    }
}
