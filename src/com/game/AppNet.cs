/*
 * Static holders for the game connection's address, port, bit length, socket and main object.
 */
using com.net.interfaces;

namespace com.game {
    public class AppNet {
        public static string ip;
        public static int port;
        public static int bitLen;
        public static Main main;
        public static ISocket gameNet;

        public static int uniq = 99;
    }
}
