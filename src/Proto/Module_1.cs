using System.IO;

namespace Proto
{
    /// <summary>
    /// Login requests.
    /// </summary>
    public class Module_1
    {
        /// <summary>Login: the account and the id of the chosen server.</summary>
        public static void write_1_1(MemoryStream msdata, string account, ushort serverId)
        {
            proto_util.writeString(msdata, account);
            proto_util.writeUShort(msdata, serverId);
        }
    }
}
