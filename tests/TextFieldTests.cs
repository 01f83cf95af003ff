using FenroLix.UI.Extension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextFieldTests : GameTest
{
    static Text MakeText(bool active)
    {
        GameObject go = new GameObject("link", typeof(RectTransform));
        go.SetActive(active);
        Text text = go.AddComponent<Text>();
        text.fontSize = 20;
        return text;
    }

    /// <summary>The underline child copies the text's style and gets as many underscores as the text is wide, while enabled.</summary>
    [Fact]
    public void UnderlineFollowsTextWidth()
    {
        Text text = MakeText(true);
        UILinkText link = text.gameObject.AddComponent<UILinkText>();
        Text line = text.transform.Find("underline").GetComponent<Text>();
        Assert.Equal(20, line.fontSize);
        Assert.Equal(Vector2.one, line.rectTransform.anchorMax);
        text.text = "Hello";
        Assert.Equal("_____", line.text);
        text.text = "你好吗";
        Assert.Equal("______", line.text);
        link.enabled = false;
        text.text = "Hi";
        Assert.Equal("______", line.text);
    }

    /// <summary>mid raises a new underline by half the font's line height plus offsetPos; an existing underline child is reused as is.</summary>
    [Fact]
    public void UnderlineIsPlacedOrReused()
    {
        Text text = MakeText(false);
        UILinkText link = text.gameObject.AddComponent<UILinkText>();
        link.mid = true;
        link.offsetPos = new Vector2(3, 5);
        text.gameObject.SetActive(true);
        Text line = text.transform.Find("underline").GetComponent<Text>();
        Assert.Equal(new Vector2(3, text.font.lineHeight / 2 + 5), line.rectTransform.anchoredPosition);

        text = MakeText(false);
        Text own = new GameObject("underline", typeof(RectTransform)).AddComponent<Text>();
        own.transform.SetParent(text.transform, false);
        text.gameObject.AddComponent<UILinkText>().mid = true;
        text.gameObject.SetActive(true);
        text.text = "abc";
        Assert.Equal(1, text.transform.childCount);
        Assert.Equal(Vector2.zero, own.rectTransform.anchoredPosition);
        Assert.Equal("____", own.text);
    }

    /// <summary>Input over the weighted limit (CJK counts 2) is cut to it, Lua is told once a second, and gets the value after a pause.</summary>
    [Fact]
    public void InputCutToWeightedLimit()
    {
        GameObject go = new GameObject("input", typeof(RectTransform));
        InputField input = go.AddComponent<InputField>();
        input.characterLimit = 5;
        Lua.DoString("overs = 0 inputValue = nil function OnOver() overs = overs + 1 end function OnValue(s) inputValue = s end");
        go.AddComponent<InputFieldValueChange>().Init(6, Lua.GetFunction("OnOver"), Lua.GetFunction("OnValue"));
        Assert.Equal(0, input.characterLimit);

        input.text = "ab你好cd";
        Assert.Equal("ab你好", input.text);
        Assert.Equal(1.0, Lua["overs"]);
        Frames(3);
        Assert.Null(Lua["inputValue"]);
        Frames(3);
        Assert.Equal("ab你好", Lua["inputValue"]);
        input.text = "ab你好c";
        Assert.Equal("ab你好", input.text);
        Assert.Equal(1.0, Lua["overs"]);
        Frames(30);
        input.text = "abcde你f";
        Assert.Equal("abcde", input.text);
        Assert.Equal(2.0, Lua["overs"]);
    }

    /// <summary>IgnoreEmoji strips characters outside the BMP and the U+2702..U+27B0 dingbats from the field every frame.</summary>
    [Fact]
    public void EmojiStripped()
    {
        GameObject go = new GameObject("chat", typeof(RectTransform));
        InputField input = go.AddComponent<InputField>();
        go.AddComponent<IgnoreEmoji>();
        input.text = "hi😀✈ok★𠀀";
        Frames(1);
        Assert.Equal("hiok★", input.text);
    }
}
