/*
 * Tweens this object's local position between two points with ease-in-sine easing, calling
 * optional Lua callbacks on each update and on finish.
 */
using UnityEngine;
using LuaInterface;
using UnityEngine.Events;

public class UILocalPosMoveHelper : MonoBehaviour {
    public void Play (Vector3 from, Vector3 to, float time, LuaFunction updateLuaFunction, LuaFunction endLuaFunction) {
        uTweenLocalPosition tween = uTweenLocalPosition.Begin(gameObject, from, to, time);
		tween.method = EaseType.easeInSine;
        tween.onUpdate = () => {
                if (updateLuaFunction != null) {
					updateLuaFunction.Call ();
				} };
        // Assigns a fresh event, replacing any finish listeners the tween already held.
        tween.onFinished = new UnityEvent ();
        tween.onFinished.AddListener(() => {
                if (endLuaFunction != null) {
					endLuaFunction.Call ();	
				}
            });
     }
}
