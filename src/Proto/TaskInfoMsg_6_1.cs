using System.IO;

namespace Proto
{
    /// <summary>
    /// The player's current main task: its id (0: none), its state (TaskStatu) and whether its goal
    /// is met.
    /// </summary>
    public class TaskInfoMsg_6_1
    {
        public uint taskId;
        public byte statu;
        public bool canCommit;

        public void read(MemoryStream msdata)
        {
            taskId = proto_util.readUInt(msdata);
            statu = proto_util.readUByte(msdata);
            canCommit = proto_util.readBool(msdata);
        }
    }
}
