namespace com.net.interfaces
{
    /// <summary>
    /// Handles one packet of the command it was added for.
    /// </summary>
    public delegate void NetMsgCallback(INetData data);
}
