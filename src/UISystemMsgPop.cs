/*
 * Pops up short system messages: Show clones a text prefab under this object and wraps it in a
 * UISystemMsgItem, which scales the message and then fades it out. Adding a message first destroys
 * the oldest one whenever any is listed, so one message is shown at a time. When a fade finishes
 * the item calls RemoveTop, and Update hides the panel once the list is empty after the first
 * Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISystemMsgPop : MonoBehaviour {
    public GameObject prefabText;

    private bool hasShown;

    public Vector2 scale = Vector2.one;

    public float scaleTime = 1;
    public float alphaTime = 0.5f;

    public AnimationCurve scaleAnimationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public AnimationCurve alphaAnimationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));


    private List<UISystemMsgItem> textList = new List<UISystemMsgItem>();

    private bool isCommon = true;
    void Update()
    {
        // Until the first Show, an empty list does not hide the panel.
        if (!hasShown)
            return;

        if(textList.Count == 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show(string msg, bool common)
    {
        GameObject obj = GameObject.Instantiate(prefabText);

        UnityEngine.UI.Text textComponent = obj.GetComponentInChildren<UnityEngine.UI.Text>();

        textComponent.text = msg;

        AddList(obj, common);

        hasShown = true;

        gameObject.SetActive(true);
    }

    void AddList(GameObject go, bool common)
    {
        // Any listed message is destroyed before the new one is added, which keeps the list at one
        // item.
        if (NeedMoveTop())
        {
            RemoveTop();
        }

        go.transform.SetParent(transform, false);

        go.SetActive(true);

        // RemoveTop is passed as the finish callback, so a finished fade removes whatever is at
        // index 0 of the list.
        UISystemMsgItem item = new UISystemMsgItem(go, common, scale,scaleTime, scaleAnimationCurve,alphaTime, alphaAnimationCurve,RemoveTop);
        item.PlayAutoHide();

        textList.Add(item);
    }

    void RemoveTop()
    {
        textList[0].PlayRemove();
        textList.RemoveAt(0);
    }

    bool NeedSlide()
    {
        return textList.Count > 0;
    }

    bool NeedMoveTop()
    { 
        return textList.Count >= 1;
    }
}

public class UISystemMsgItem
{
    public GameObject objItem;
    GameObject textObj;
    public Action hideFinish;

    private Vector3 scale = Vector3.one;
    private float scaleTime;
    private float alphaTime;
    private AnimationCurve scaleAnimationCurve;
    private AnimationCurve alphaAnimationCurve;
    public UISystemMsgItem(GameObject objItem,bool common, Vector3 scale, float scaleTime, AnimationCurve scaleAnimationCurve, float alphaTime, AnimationCurve alphaAnimationCurve, Action hideFinish)
    {
        this.objItem = objItem;
        this.scale = scale;
        this.scaleTime = scaleTime;
        this.alphaTime = alphaTime;
        this.hideFinish = hideFinish;
        this.scaleAnimationCurve = scaleAnimationCurve;
        this.alphaAnimationCurve = alphaAnimationCurve;
        // The prefab needs a child named tipsText carrying Text and Outline, and an Image on its
        // root, or these lookups fail.
        textObj = objItem.transform.Find("tipsText").gameObject;

        // common picks one of two fixed colour sets for the text, outline and background.
        Color textColor = common ? new Color(0.62352943f, 0.21960784f, 0.078431375f) : new Color(0.49019608f, 0.49019608f, 0.49019608f);
        Color outlineColor = common? new Color(1, 0.94509804f, 0.79607844f): new Color(1,1,1);
        textObj.GetComponent<UnityEngine.UI.Text>().color = textColor;
        textObj.GetComponent<UnityEngine.UI.Outline>().effectColor = outlineColor;
        objItem.GetComponent<UnityEngine.UI.Image>().color = common?new Color(1,1,1): new Color(0,1,1);
    }

    public void PlayRemove()
    {
        UnityEngine.Object.Destroy(objItem);
    }

    public void PlayAutoHide()
    {
        // scale.x is the uniform starting scale and scale.y the ending one.
        uTweenScale tweenScale = uTweenScale.Begin(objItem,
            scaleAnimationCurve,
            new Vector3(scale.x, scale.x, scale.x),
            new Vector3(scale.y, scale.y, scale.y),
            scaleTime);
        // Replacing onFinished drops any earlier listeners, then chains the fade after the scale.
        tweenScale.onFinished = new UnityEngine.Events.UnityEvent();
        tweenScale.onFinished.AddListener(()=> {
            PlayHide();
        });
    }

    public void PlayHide()
    {
        uTweenAlpha tween = uTweenAlpha.Begin(objItem, alphaAnimationCurve, 1, 0, alphaTime);
        tween.includeChildren = true;
        tween.onFinished = new UnityEngine.Events.UnityEvent();
        // hideFinish runs when the fade ends; from UISystemMsgPop it is RemoveTop.
        tween.onFinished.AddListener(hideFinish.Invoke);
    }
}
