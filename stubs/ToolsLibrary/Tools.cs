// 替身：客户端程序的工具库（ToolsLibrary），原件无法取得；只含本插件调用的转换方法。
namespace ToolsLibrary.util
{
    /// <summary>
    /// 类型转换工具
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// 字符串转布尔值，无法转换（含空串和 null）时为 false
        /// </summary>
        public static bool StrToBool(string value)
        {
            bool result;
            return bool.TryParse(value, out result) && result;
        }

        /// <summary>
        /// 字符串转整数，无法转换（含空串和 null）时为 0
        /// </summary>
        public static int StrToInt(string value)
        {
            int result;
            int.TryParse(value, out result);
            return result;
        }
    }
}
