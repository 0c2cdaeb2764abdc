/*
 * Checks the binary format of the PCustomDataType classes. A rank row is written field by field in
 * big-endian order, with a string written as a two-byte length and then its bytes, and DeepCopy
 * returns a separate object with equal fields. A list is written as a two-byte count and then its
 * items, and readLoop reads them back in order and uses up exactly the bytes that were written.
 * Several lists can share one stream only if they are read back in the order they were written. A
 * read that runs past the end of the stream throws EndOfStreamException.
 */
using System.Collections.Generic;
using System.IO;
using PCustomDataType;
using Proto;
using Xunit;

namespace Game.Tests
{
    public class ProtoTests
    {
        [Fact]
        public void ARankRowIsWrittenBigEndianFieldByFieldAndReadBackTheSame()
        {
            PPvpDuelRank row = new PPvpDuelRank { rank = 3, roldId = 0x0102030405060708, name = "Li", vip = 9, winTimes = 258, score = 70000 };
            MemoryStream stream = new MemoryStream();
            row.write(stream);
            // Traced: rank 3 gives 0,3; roldId takes eight bytes, 1 to 8; "Li" is its length 0,2
            // and then its two bytes; vip 9 is one byte; winTimes 258 is 1,2; score 70000 is
            // 0x00011170, so 0,1,0x11,0x70.
            Assert.Equal(new byte[] { 0, 3, 1, 2, 3, 4, 5, 6, 7, 8, 0, 2, (byte)'L', (byte)'i', 9, 1, 2, 0, 1, 0x11, 0x70 }, stream.ToArray());

            PPvpDuelRank copy = row.DeepCopy();
            Assert.NotSame(row, copy);
            Assert.Equal((row.rank, row.roldId, row.name, row.vip, row.winTimes, row.score), (copy.rank, copy.roldId, copy.name, copy.vip, copy.winTimes, copy.score));
        }

        [Fact]
        public void ListsGoOutAsAShortCountThenTheirItemsAndComeBackInOrder()
        {
            List<PRelationApply> applies = new List<PRelationApply>
            {
                new PRelationApply { roleId = 5, name = "Wu", job = 2, lvl = 30, sex = 1, fightpoint = 1234, vip = 3 },
                new PRelationApply { roleId = 6, name = "Zhao", job = 1, lvl = 31, sex = 0, fightpoint = 99, vip = 0 }
            };
            MemoryStream stream = new MemoryStream();
            PRelationApply.writeLoop(stream, applies);
            // Rewind first, or readLoop would start at the end of the stream and read nothing.
            stream.Position = 0;
            List<PRelationApply> read = new List<PRelationApply>();
            PRelationApply.readLoop(stream, read);
            Assert.Equal(new[] { "Wu", "Zhao" }, read.ConvertAll(a => a.name));
            Assert.Equal(1234u, read[0].fightpoint);
            // Position equal to Length shows the reads used every written byte, no fewer and no
            // more.
            Assert.Equal(stream.Length, stream.Position);

            MemoryStream request = new MemoryStream();
            Module_36.write_36_3(request, new List<PActiveTrump> { new PActiveTrump { id = 9, pos = 1, self = 1 } });
            // Count 1 as 0,1, then id 9 as four bytes, then pos and self as one byte each.
            Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 9, 1, 1 }, request.ToArray());
        }

        [Fact]
        public void SmallEntriesRoundTripAndAShortBodyThrows()
        {
            MemoryStream stream = new MemoryStream();
            PPetEquip.writeLoop(stream, new List<PPetEquip> { new PPetEquip { pos = 2, equipid = 300 } });
            PPetSkill.writeLoop(stream, new List<PPetSkill> { new PPetSkill { id = 4, lvl = 5 } });
            PRecruit.writeLoop(stream, new List<PRecruit> { new PRecruit { id = 8, color = 3 } });
            // The three lists lie back to back in one stream, so they are read back in the order
            // they were written.
            stream.Position = 0;
            List<PPetEquip> equips = new List<PPetEquip>();
            List<PPetSkill> skills = new List<PPetSkill>();
            List<PRecruit> recruits = new List<PRecruit>();
            PPetEquip.readLoop(stream, equips);
            PPetSkill.readLoop(stream, skills);
            PRecruit.readLoop(stream, recruits);
            Assert.Equal(300u, equips[0].equipid);
            Assert.Equal(5, skills[0].lvl);
            Assert.Equal(3, recruits[0].color);

            // readUInt needs four bytes and the stream holds only two.
            Assert.Throws<EndOfStreamException>(() => proto_util.readUInt(new MemoryStream(new byte[] { 1, 2 })));
        }
    }
}
