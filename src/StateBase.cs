/*
 * No-op IState base, so subclasses override only the hooks they need.
 */
using FenroLix.Common.State;

public class StateBase : IState
{
    public virtual void OnEnter(float time, object param)
    {
    }

    public virtual void OnExit()

    {
    }

    public virtual void Update(float time)
    {
    }
}
