using System.IO;

namespace com.net.interfaces
{
    /// <summary>
    /// One packet from the server: its command key and its body.
    /// </summary>
    public interface INetData
    {
        /// <summary>frame*256+msg as a decimal string, the key handlers are added under.</summary>
        string GetCMD();

        MemoryStream GetMemoryStream();
    }
}
