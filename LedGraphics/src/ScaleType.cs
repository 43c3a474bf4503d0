namespace LedGraphics
{
    /// <summary>
    /// 表盘刻度种类, in the order of DrawDial.DialTypeList
    /// </summary>
    public enum ScaleType
    {
        Default,
        Line,
        Spot,
    }
}
