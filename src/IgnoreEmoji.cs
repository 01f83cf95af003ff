/*
 * On every frame, removes surrogate code units and the characters from U+2702 to U+27B0 from the
 * text of the InputField on the same object, then writes the result back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class IgnoreEmoji : MonoBehaviour
{
    InputField input;
    string value;
    private void Awake()
    {
        input = GetComponent<InputField>();
    }
    void Update()
    {
        if (input)
        {
            value = input.text;
            value = Regex.Replace(value, @"\p{Cs}", string.Empty);
            value = Regex.Replace(value, @"[\u2702-\u27B0]", string.Empty);
            input.text = value;
        }
    }
}
