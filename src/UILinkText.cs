using UnityEngine;
using UnityEngine.UI;
using FenroLix.Common.Mono;

/// <summary>
/// Attach this Script to a Text element in the Unity UI to support Hyperlinks.
/// </summary>

[RequireComponent(typeof(Text))]
public class UILinkText : CachedMono
{
    private Text _textComp;
    private Text _underlineComp;

    [SerializeField]
    public bool mid;

    [SerializeField]
    public Vector2 offsetPos = new Vector2(0,0);

    void Awake()
    {
        _textComp = CachedGameObject.GetComponent<Text>();
        CreateLink();
    }

    void OnEnable()
    {
        // Recomputes the underline whenever the source text's vertices are rebuilt. Unregistered
        // in OnDisable so re-enabling never adds a second registration.
        _textComp.RegisterDirtyVerticesCallback(UpdateLink);
    }

    void OnDisable()
    {
        _textComp.UnregisterDirtyVerticesCallback(UpdateLink);
    }

    /// <summary>
    /// Creates the link. This will create a child GameObject with another Text element
    /// to draw the underline. If a child is already present, we are using that instead.
    /// </summary>
    void CreateLink()
    {
        // An existing "underline" child is reused as is: no style is copied and neither mid nor
        // offsetPos is applied to it.
        Transform underlineTF = CachedTransform.Find("underline");
        if(underlineTF == null)
        {
            GameObject underlineGo = new GameObject("underline");
            underlineGo.transform.localScale = Vector3.one;
            _underlineComp = underlineGo.AddComponent<Text>();
            _underlineComp.transform.SetParent(CachedTransform);
            _underlineComp.alignment = _textComp.alignment;
            _underlineComp.color = _textComp.color;
            _underlineComp.font = _textComp.font;
            _underlineComp.fontSize = _textComp.fontSize;
            _underlineComp.fontStyle = _textComp.fontStyle;
            RectTransform rectTrans = _underlineComp.rectTransform;
            rectTrans.anchoredPosition3D = Vector3.zero;
            rectTrans.offsetMax = Vector2.zero;
            rectTrans.offsetMin = Vector2.zero;
            rectTrans.anchorMax = Vector2.one;
            rectTrans.anchorMin = Vector2.zero;
            // mid is read only here in Awake, so changing it later has no effect.
            if (mid)
            {
                // Raises the stretched underline by half the font's line height, e.g. lineHeight
                // 20 gives 10 plus offsetPos.y.
                rectTrans.anchoredPosition = new Vector2(offsetPos.x,_underlineComp.font.lineHeight/2+offsetPos.y);
            }
        }
        else
        {
            _underlineComp = underlineTF.GetComponent<Text>();
        }
    }
    /// <summary>
    /// Update the link.
    /// </summary>

    void UpdateLink()
    {
        // Reset to one underscore so preferredWidth measures a single character.
        _underlineComp.text = "_";
        float underlineTextWidth = _underlineComp.preferredWidth;
        float sourceTextWidth = _textComp.preferredWidth;
        // Example: source 100 wide, underscore 8 wide: 12.5 rounds to 12 underscores. The text
        // already holds one, so the loop adds one fewer, and at least one always shows.
        int underlineLength = (int)Mathf.Round(sourceTextWidth / underlineTextWidth);
        for (int i = 0; i < underlineLength-1; i++)
        {
            _underlineComp.text += "_";
        }
       
    }
}
