/*
 * Decodes a roulette's recent-win log: the roulette id, then a short count followed by that many
 * entries, each read as player name, goods id and amount into a new RouletteRewardLogVO added to
 * list.
 */
using System.Collections.Generic;
using System.IO;
using com.game.module.GiftLuckyRoulette;

namespace Proto
{
    /// <summary>The latest wins on a roulette (29.37): the roulette, then each win's player, goods and count.</summary>
    public class GiftLuckyRouletteLogMsg_29_37
    {
        public uint id;
        public List<RouletteRewardLogVO> list = new List<RouletteRewardLogVO>();

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            int count = proto_util.readShort(msdata);
            // A count of zero or below adds no entries.
            for (int i = 0; i < count; i++)
            {
                RouletteRewardLogVO vo = new RouletteRewardLogVO();
                vo.playerName = proto_util.readString(msdata);
                vo.goodsID = proto_util.readUInt(msdata);
                vo.num = proto_util.readUInt(msdata);
                list.Add(vo);
            }
        }
    }
}
