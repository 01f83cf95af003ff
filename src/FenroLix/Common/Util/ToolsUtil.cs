namespace FenroLix.Common.Util
{
    /// <summary>
    /// 工具函数
    /// </summary>
    public class ToolsUtil
    {
        /// <summary>
        /// 平台名, 用作热更新服务器上的目录名; 编辑器和桌面包使用安卓的热更新资源
        /// </summary>
        public static string GetPlatformName()
        {
#if UNITY_ANDROID
            return "Android";
#elif UNITY_IOS
            return "IOS";
#else
            return "Android";
#endif
        }
    }
}
