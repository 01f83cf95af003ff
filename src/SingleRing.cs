/*
 * Sizes a ring image as a centred square and assigns its texture. Init puts both anchors at the
 * parent's centre, so SetSizeWithCurrentAnchors sets width and height directly to size. The first
 * SetTexture call fetches the Image and gives it a new UI_SingleRing material with _LineSize 0.
 * Every call then sets the sprite.
 */
using UnityEngine;
using FenroLix.Common.Singleton;
using FenroLix.Resource;
using UnityEngine.UI;

public class SingleRing : MonoBehaviour
{
    private RectTransform selfRT;
    private Image img;

    void Awake()
    {
        selfRT = this.GetComponent<RectTransform>();
    }

    public void Init(int size)
    {
        selfRT.anchorMin = Vector2.one * 0.5f;
        selfRT.anchorMax = Vector2.one * 0.5f;
        selfRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
        selfRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
    }

    public void SetTexture(Texture2D tex)
    {
        if (!img)
        {
            img = this.gameObject.GetComponent<Image>();
            img.material = new Material(ResourceManager.Instance.LoadShader("Shader/UI/UI_SingleRing"));
            img.material.SetFloat(Shader.PropertyToID("_LineSize"), 0f);
        }
        if (img)
            uGUI_LuaManager.Instance.SetSprite(img, tex);
    }

    public Vector3 GetAnchoredPosition3D()
    {
        return selfRT.anchoredPosition3D;
    }
}
