using System.Windows.Forms;
namespace LedControlSystem
{
    /// <summary>
    /// 电影参数类型
    /// </summary>
    public enum MovieBackgroundParamType
    {
        /// <summary>
        /// 颜色参数
        /// </summary>
        Color = 0,
        /// <summary>
        /// 数值框参数
        /// </summary>
        Number = 1,
        /// <summary>
        /// 选项
        /// </summary>
        Option = 2,
    }
}
