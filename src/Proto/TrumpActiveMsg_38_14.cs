using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The saved line-up of one kind (38.14): code 0 when given, the kind (TrumpChoiceType), its
    /// pets, the pets' HP (pet id, HP of 10000), and the other side's pets where the kind has one.
    /// </summary>
    public class TrumpActiveMsg_38_14
    {
        public byte code;
        public byte type;
        public List<PActiveTrump> activeList = new List<PActiveTrump>();
        public List<PKeyValue> petHpInfo = new List<PKeyValue>();
        public List<PTrump> theirTrump = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            type = proto_util.readUByte(msdata);
            PActiveTrump.readLoop(msdata, activeList);
            PKeyValue.readLoop(msdata, petHpInfo);
            PTrump.readLoop(msdata, theirTrump);
        }
    }
}
