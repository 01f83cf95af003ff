namespace FenroLix.Common.State
{
    /// <summary>
    /// 控制器标记接口
    /// </summary>
    public interface IController
    {
    }
}
