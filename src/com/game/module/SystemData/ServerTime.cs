using System;
using com.game.module.test;

namespace com.game.module.SystemData
{
    /// <summary>
    /// The game's clock: server times are Unix seconds, and the client counts them on its own clock.
    /// </summary>
    public class ServerTime : Singleton<ServerTime>
    {
        /// <summary>Now, in Unix seconds.</summary>
        public int Timestamp
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
    }
}
