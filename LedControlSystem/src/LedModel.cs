namespace LedControl
{
    /// <summary>
    /// 控制卡型号
    /// </summary>
    public enum LedModel
    {
        UDP口,
    }
}
