/*
 * Watches an InputField's text, counting each character as its byte count under Encoding.Default
 * capped at 2, trims text that exceeds characterLengthLimit, and reports to Lua. Init supplies the
 * limit and the two Lua callbacks, and Awake subscribes to the field. Each change restarts a 0.15
 * s countdown that Update runs down, so the value-change call fires once after edits pause. The
 * over-limit call is throttled through lastNoteTime and noteGapTime so it fires at most once per
 * second of real time.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
namespace FenroLix.UI.Extension
{
    using CString;
    public class InputFieldValueChange : MonoBehaviour
    {
        private InputField input;
        private LuaFunction OnOverLimitCall;
        private LuaFunction onInputValueChangeLuaCall;

        public int characterLengthLimit;
        /// <summary>
        /// Seconds left before the value-change call; zero or below means no call is pending.
        /// </summary>
        private float valueChangeTimeCounter;

        private void Awake()
        {
            input = GetComponent<InputField>();
            // Zero lets the InputField accept any length, so the weighted trim below is the only
            // limit applied.
            input.characterLimit = 0;
            input.onValueChanged.AddListener(OnInputValueChanged);
        }

        void Update()
        {
            if (valueChangeTimeCounter > 0)
            {
                valueChangeTimeCounter -= Time.smoothDeltaTime;
                // The outer check stops the countdown once it reaches zero, so the call fires only
                // on the frame that crosses zero.
                if (valueChangeTimeCounter <= 0 && onInputValueChangeLuaCall != null)
                {
                    onInputValueChangeLuaCall.Call(input.text);
                }
            }
        }

        public void Init(int limit, LuaFunction overLimitCall, LuaFunction onInputValueChangeLuaCall)
        {
            characterLengthLimit = limit;
            this.OnOverLimitCall = overLimitCall;
            this.onInputValueChangeLuaCall = onInputValueChangeLuaCall;
        }

        /// <summary>
        /// 文字变更调用
        /// </summary>
        void OnInputValueChanged(string value)
        {
            valueChangeTimeCounter = 0.15f;
            int totalLength = 0;
            for (int i = 0; i < value.Length; i++)
            {
                totalLength += GetCharacterLength(value[i].ToString());
            }

            // A limit of zero or less turns trimming off entirely.
            if (characterLengthLimit > 0 && totalLength > characterLengthLimit)
            {
                using (CString.Block())
                {
                    // Each kept character costs at least 1, so twice the limit is enough room for
                    // the kept text.
                    CString str = CString.Alloc(characterLengthLimit * 2);
                    int tempLength = 0;
                    for (int i = 0; i < value.Length; ++i)
                    {
                        tempLength += GetCharacterLength(value[i].ToString());
                        // Characters past the limit are dropped, and so is every later one, as
                        // dropped costs still count. For example, with limit 3 and "aXb" where X
                        // costs 2, "aX" is kept. A high surrogate is kept only if its low half
                        // fits too, so no half of a pair is left.
                        if (tempLength + (char.IsSurrogatePair(value, i) ? GetCharacterLength(value[i + 1].ToString()) : 0) <= characterLengthLimit)
                        {
                            str.Append(value[i]);
                        }
                    }

                    input.text = str.ToString();

                    if (Time.realtimeSinceStartup - lastNoteTime >= noteGapTime)
                    {
                        lastNoteTime = Time.realtimeSinceStartup;
                        if (OnOverLimitCall != null)
                        {
                            OnOverLimitCall.Call();
                        }
                    }
                }
            }
        }

        /// <summary>
        // 返回单个字符的长度
        /// </summary>
        int GetCharacterLength(string str)
        {
            // An empty string gives 0, a one-byte character gives 1, and any character that takes
            // two or more bytes counts as 2.
            int byteCount = System.Text.Encoding.Default.GetByteCount(str);
            if (byteCount > 1)
                return 2;
            else
                return byteCount;
        }

        #region 限制字节

        /// <summary>
        /// Starting at -1 means the first overflow always notifies, because the real time since
        /// startup minus -1 is at least 1.
        /// </summary>
        float lastNoteTime = -1;
        float noteGapTime = 1f;

        #endregion
    }
}
