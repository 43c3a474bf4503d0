namespace LedControl
{
    public class LedSystemConst
    {
        /// <summary>
        /// Fonts offered when the installed fonts cannot be listed
        /// </summary>
        public static string[] staticFontName = { "宋体", "黑体", "楷体_GB2312", "仿宋_GB2312", "Arial", "Times New Roman" };
    }
}
