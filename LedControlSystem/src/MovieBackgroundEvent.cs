namespace LedControlSystem
{
    /// <summary>
    /// 电影背景显示更新委托处理
    /// </summary>
    /// <param name="pType">当前参数类型</param>
    /// <param name="Paramer">背景实例</param>
    /// <param name="pName">更新项名称</param>
    /// <param name="Value">参数值</param>
    /// <param name="pParamIndex">参数下标</param>
    public delegate void MovieBackgroundEvent(MovieBackgroundParamType pType, MovieBackgroundParam Paramer, string pName, string Value, int pParamIndex);
}
