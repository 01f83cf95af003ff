/*
 * Plays a chain of timed Unity Animation steps on a panel, then runs a Lua callback and hides the
 * panel. Reset shows the object, rewinds every step's clip to its first frame, applies the show
 * and hide lists, and enters step 0 through GotoState. Update ticks only the current step. A step
 * waits autoPlayWaitTime, or starts at once through Play, runs for animKeepTime, hides its
 * endHideObj, then calls GotoState with the next index. When that index passes the array or
 * reaches a null slot, the Lua callback set by SetEndCall runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;


public class LetterAnim : MonoBehaviour {

    [SerializeField]
    private AnimState[] animStates;

    private LuaFunction endCall;

    public GameObject[] initShowObj;
    public GameObject[] initHideObj;

    /// <summary>
    /// -1 means no step is active, so Update and Play do nothing until GotoState sets an index.
    /// </summary>
    private int curAnimStateIndex = -1;
    /// <summary>
    /// Reset sets this before SetActive(true), so an Awake run by that activation sees true and
    /// does not hide the panel again.
    /// </summary>
    private bool shownByReset = false;

    /// <summary>
    /// 动画播放的状态结构
    /// </summary>
    [System.Serializable]
    private class AnimState
    {
        public float autoPlayWaitTime; // 特规定时间后自动播放
        public float animKeepTime; // 动画播放一次需要维持的时间
        public Animation anim; // 播放的动画
        public GameObject[] initShowObj; // 初始化需要显示的对象
        public GameObject[] endHideObj; // 结束时需要隐藏的对象

        bool playEnd = true; // 播放结束
        bool playing = false; // 是否正在播放动画
        float playTimeCounter = 0; // 记录播放的时间
        float waitPlayTimeCounter = 0; // 记录多长时间后播放动画
        System.Action<int> endCallGoNextState; // 结束调用进入下一个状态
        bool inited = false; // 标记是否初始化
        int stateIndex;

        /// <summary>
        /// 初始化状态
        /// </summary>
        public void Init(System.Action<int> endCall, int stateIndex)
        {
            // Reloaded on every Init, so re-entering a step waits the full time again; with
            // autoPlayWaitTime 2 it takes about two seconds of smoothed frame time.
            waitPlayTimeCounter = this.autoPlayWaitTime;
            this.stateIndex = stateIndex;
            this.playEnd = false;
            this.playing = false;
            this.inited = true;
            this.endCallGoNextState = endCall;
            if (this.initShowObj != null && this.initShowObj.Length > 0)
            {
                for (int i = 0; i < this.initShowObj.Length; i++)
                {
                    this.initShowObj[i].SetActive(true);
                }
            }
            // Rewinds the clip so the step holds its first frame until StartToPlay runs.
            this.Reset();
        }

        /// <summary>
        /// 重置状态
        /// </summary>
        public void Reset()
        {
            // anim.clip must be assigned, since its name selects the AnimationState.
            if (anim)
            {
                anim.Play();
                // 获取状态
                AnimationState state = anim[anim.clip.name];
                state.time = 0.0f;
                //启用动画
                state.enabled = true;
                //取样
                anim.Sample();
                //禁用动画
                state.enabled = false;
            }
        }

        /// <summary>
        /// 开始播放动画
        /// </summary>
        public void StartToPlay()
        {
            // Repeated calls while playing do nothing, so the keep timer is not restarted.
            if (!this.playing)
            {
                if (anim)
                {
                    this.anim.Play();
                }
                this.playing = true;
                this.playTimeCounter = this.animKeepTime;
            }
        }

        /// <summary>
        /// 更新状态
        /// </summary>
        public void UpdateState()
        {
            if (this.playEnd || !this.inited)
            {
                return;
            }

            if (this.playing)
            {
                this.playTimeCounter -= Time.smoothDeltaTime;
                // With animKeepTime 1.5 at a steady 60 fps this ends after about 90 frames.
                if (this.playTimeCounter <= 0)
                {
                    this.playing = false;
                    this.EndPlay();
                }
            }
            else
            {
                this.waitPlayTimeCounter -= Time.smoothDeltaTime;
                if (this.waitPlayTimeCounter <= 0)
                {
                    StartToPlay();
                }
            }
        }

        /// <summary>
        /// 结束播放
        /// </summary>
        public void EndPlay()
        {
            if (this.endHideObj != null && this.endHideObj.Length > 0)
            {
                for (int i = 0; i < this.endHideObj.Length; i++)
                {
                    this.endHideObj[i].SetActive(false);
                }
            }
            // Both flags make later UpdateState calls return at once, before the callback moves to
            // the next step.
            this.playEnd = true;
            this.inited = false;
            if (null != this.endCallGoNextState)
            {
                this.endCallGoNextState(this.stateIndex + 1);
            }
        }

    }

	/// <summary>
	/// Stays hidden until Reset shows it and starts step 0; a panel that starts inactive wakes in
	/// Reset's activation and stays shown.
	/// </summary>
	private void Awake()
	{
		if (!shownByReset)
		{
			this.gameObject.SetActive(false);
		}
	}

    public void Reset()
    {
        shownByReset = true;
        gameObject.SetActive(true);

        // Null slots are skipped here and end the chain in GotoState.
        for (int i = 0; i < this.animStates.Length; i++)
        {
            if (this.animStates[i] != null)
            {
                this.animStates[i].Reset();
            }
        }

        if (this.initShowObj != null && initShowObj.Length > 0)
        {
            for (int i = 0; i < this.initShowObj.Length; i++)
            {
                this.initShowObj[i].SetActive(true);
            }
        }

        if (this.initHideObj != null && initHideObj.Length > 0)
        {
            for (int i = 0; i < this.initHideObj.Length; i++)
            {
                this.initHideObj[i].SetActive(false);
            }
        }

        // If slot 0 is null or the array is empty, this goes straight to the end branch.
        this.GotoState(0);
    }

	private void Update()
	{
        // The index stays at the last step after the chain ends, and that step's UpdateState then
        // returns at once.
        if (curAnimStateIndex >= 0 && curAnimStateIndex < this.animStates.Length && this.animStates[curAnimStateIndex] != null)
        {
            this.animStates[curAnimStateIndex].UpdateState();
        }
    }

    public void SetEndCall(LuaFunction endCall)
    {
        this.endCall = endCall;
    }

    private void GotoState(int index)
    {
        if (index < this.animStates.Length && this.animStates[index] != null)
        {
            this.curAnimStateIndex = index;
            // GotoState is passed as the step's callback, so each finished step starts the next
            // one.
            this.animStates[index].Init(GotoState, index);
        }
        else
        {
            // Without a Lua callback the chain stops here and the panel stays active.
            if (this.endCall != null)
            {
                this.endCall.Call();
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Skips the wait of the current step and starts its animation immediately.
    /// </summary>
    public void Play()
    {
        if (curAnimStateIndex >= 0 && curAnimStateIndex < this.animStates.Length && this.animStates[curAnimStateIndex] != null)
        {
            this.animStates[curAnimStateIndex].StartToPlay();
        }
    }
}
