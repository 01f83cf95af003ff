using UnityEngine.UI;

namespace FenroLix.UI.Extension
{
    /// <summary>
    /// Text of a chat message; Lua sets it through uGUI_LuaManager.SetMessageLinkText.
    /// </summary>
    public class MessageLinkText : Text
    {
    }
}
