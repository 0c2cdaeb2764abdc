/*
 * Creates the socket implementation, returning a new NetSocket as an ISocket on every call.
 */
using com.net.interfaces;

namespace com.net
{
    /// <summary>
    /// 网络工厂
    /// </summary>
    public class NetFactory
    {
        public static ISocket newSocket()
        {
            return new NetSocket();
        }
    }
}
