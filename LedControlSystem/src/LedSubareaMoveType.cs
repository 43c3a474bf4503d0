namespace LedControlSystem
{
    /// <summary>
    /// 小节目区域动画序列中的移动方式
    /// </summary>
    public enum LedSubareaMoveType
    {
        /// <summary>
        /// 静止
        /// </summary>
        None = 0,   //静止
        /// <summary>
        /// 全屏
        /// </summary>
        All = 1,
        /// <summary>
        /// 左上
        /// </summary>
        LeftTop,
        /// <summary>
        /// 左中
        /// </summary>
        LeftMiddle,
        /// <summary>
        /// 左下
        /// </summary>
        LeftBottom,
        /// <summary>
        /// 中上
        /// </summary>
        MiddleTop,
        /// <summary>
        /// 中下
        /// </summary>
        MiddleBottom,
        /// <summary>
        /// 右上
        /// </summary>
        RightTop,
        /// <summary>
        /// 右中
        /// </summary>
        RightMiddle,
        /// <summary>
        /// 右下
        /// </summary>
        RightBottom,
    }
}
