/*
 * Plays animation clips loaded by path through the resource manager on an Animation component that
 * Awake adds to this object. Each clip is registered once under its file name, then rewound and
 * played. ForceStopImmediate halts and disables the component.
 */
using UnityEngine;
using FenroLix.Resource;
using FenroLix.Common.Singleton;
using System.Collections.Generic;
using System.IO;
namespace FenroLix.UI.Extension
{
	public class UILiuHaiAnimPlayer : MonoBehaviour
    {
        private Animation anim;
        private Dictionary<string, AnimationClip> animClipDict = new Dictionary<string, AnimationClip>();

        void Awake()
        {
            anim = gameObject.AddComponent<Animation>();
            anim.playAutomatically = false;
        }

        /// <summary>
        /// Returns false without touching the component if the load yields no clip. A file name
        /// that is already registered keeps its first clip.
        /// </summary>
        bool Play(string animPath)
        {
            var clip = TSingletonMono<ResourceManager>.Instance.LoadAnimationClip(animPath);
            if (clip)
            {
                this.anim.enabled = true;
                string clipName = Path.GetFileName(animPath);

                if (!animClipDict.ContainsKey(clipName))
                {
                    animClipDict.Add(clipName, clip);
                    anim.AddClip(clip, clipName);
                }
                // Rewinds to the start so that replaying a clip begins from frame zero.
                anim[clipName].normalizedTime = 0;
                anim.Play(clipName);
                return true;
            }
            return false;
        }

        public void PlayOpen(string animPath)
        {
            Play(animPath);
        }

        public void PlayClose(string animPath)
        {
            Play(animPath);
        }

        public void ForceStopImmediate()
        {
            if (this.anim)
            {
                this.anim.Stop();
                this.anim.enabled = false;
            }
        }
    }
}
