namespace FenroLix.Network
{
    /// <summary>
    /// Connection events of the game socket, queued by NetQueue for the main thread.
    /// </summary>
    public class NetManager
    {
        public enum NetEvent
        {
            Connected,
            ConnectFailed,
            Disconnected,
        }
    }
}
