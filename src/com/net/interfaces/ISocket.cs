using System.IO;

namespace com.net.interfaces
{
    /// <summary>
    /// The connection to the game server.
    /// </summary>
    public interface ISocket
    {
        bool connected { get; }

        /// <summary>Connects to AppNet.ip and AppNet.port; false when that fails.</summary>
        bool connect();

        void close();

        /// <summary>Sends msdata as request frame.msg.</summary>
        void send(MemoryStream msdata, byte frame, byte msg);

        /// <summary>The next packet received, on the caller's thread, or null when there is none yet.</summary>
        INetData receive();

        /// <summary>Seconds between the last request answered and the first packet after it (0 before any).</summary>
        float lastDelay { get; }
    }
}
