/*
 * Hooks each state implements: enter with time and parameter, update, exit.
 */
namespace FenroLix.Common.State
{
    /// <summary>
    /// 状态接口
    /// </summary>
    public interface IState
    {
        void OnEnter(float time, object param);

        void OnExit();

        void Update(float time);
    }
}
