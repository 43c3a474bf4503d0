namespace LedControl
{
    public enum LedContentEventType
    {
        /// <summary>
        /// 更新当前页显示
        /// </summary>
        UpdateShow,
        /// <summary>
        /// 元素字体等设置已改变
        /// </summary>
        UpdateFontSet,
    }

    /// <summary>
    /// Raised by an element editor for the page that owns the element; sender is the editor.
    /// </summary>
    public delegate void LedContentEvent(LedContentEventType pType, object sender);
}
