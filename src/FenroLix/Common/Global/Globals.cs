using UnityEngine;

namespace FenroLix.Common.Global
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// 游戏资源目录
        /// </summary>
        public static readonly string AppStreamingAssets = Application.streamingAssetsPath;


        /// <summary>
        /// 游戏资源目录
        /// </summary>
        public static readonly string SandboxRoot = Application.persistentDataPath;

        /// <summary>
        /// 游戏本地数据目录
        /// </summary>
        public static readonly string SandboxLocalData = SandboxRoot;
        /// <summary>
        /// 运行时数据目录
        /// </summary>
        public static readonly string SandboxHotpatch = SandboxRoot + "/hotpatch";

        /// <summary>
        /// 运行时数据目录
        /// </summary>
        public static readonly string SandboxRootWWW = "file:///" + SandboxRoot;

        /// <summary>
        /// 运行时数据目录
        /// </summary>
        public static readonly string SandboxHotpatchWWW = "file:///" + SandboxHotpatch;

        /// <summary>
        /// 游戏资源目录
        /// </summary>
#if UNITY_ANDROID && !UNITY_EDITOR
        public static readonly string AppStreamingAssetsWWW = AppStreamingAssets;
#else
        public static readonly string AppStreamingAssetsWWW = "file://" + AppStreamingAssets;
#endif
    }
}
