/*
 * Names the game's stages from launch, updates and login through to normal play, reconnecting and
 * quitting; each value is its position in the list, starting at Launch = 0.
 */
namespace FenroLix.Common.State
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameStateEnum
    {
        Launch,         //启动
        SdkInit,        //SDK初始化
        HotUpdate,      //热更新
        AssetBundle,    //资源包
        Init,           //初始化lua和ui
        PreLoad,        //预加载
        Login,          //登录
        Enter,          //进入游戏
        WaitQuit,       //等待退出
        Quit,           //退出
        Loading,        //加载
        Normal,         //正常游戏
        Reconnect,      //重连
    }
}
