namespace FenroLix.Common
{
    /// <summary>
    /// Separators of the messages exchanged with the native SDK side.
    /// </summary>
    public static class MsgType
    {
        /// <summary>
        /// Between the action name and its payload.
        /// </summary>
        public const char SplitCharacter3 = '#';

        /// <summary>
        /// Between a key and its value ("errorCode|-1").
        /// </summary>
        public const char SplitCharacter4 = '|';

        /// <summary>
        /// Between key/value nodes.
        /// </summary>
        public const char SplitCharacter5 = ';';
    }
}
