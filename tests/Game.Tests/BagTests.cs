using System.Collections.Generic;
using System.IO;
using Assets.Scripts.com.game.module.Alchemy.Polish;
using Com.Game.Module.Role;
using com.game.module.test;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bag: the server's goods replies through GoodsControl into GoodsMode, its counts and
    /// categories, and an item slot showing a stack of it.
    /// </summary>
    public class BagTests
    {
        public BagTests()
        {
            Game.Start();
        }

        private static void Goods(params PGoods[] goods)
        {
            MemoryStream body = new MemoryStream();
            PGoods.writeLoop(body, new List<PGoods>(goods));
            WorldTests.Receive(5, 1, body);
        }

        [Fact]
        public void GoodsRepliesAddChangeAndRemoveStacksAndTheCountsSumEveryStack()
        {
            GoodsMode bag = Singleton<GoodsMode>.Instance;
            List<int> codes = new List<int>();
            DataUpateHandler listen = (sender, code) => codes.Add(code);
            bag.dataUpdated += listen;
            try
            {
                // Two stacks of the exp item 110001 and one rune.
                Goods(new PGoods { id = 1, goodsId = 110001, count = 3 }, new PGoods { id = 2, goodsId = 110001, count = 4 },
                    new PGoods { id = 3, goodsId = 130001, count = 1 });
                Assert.Equal(7, bag.getGoodsCountInBag(110001));
                Assert.Equal(new uint[] { 3 }, bag.GetPGoodsByCategory(GoodsMode.BagCategory.Rune).ConvertAll(g => g.id));
                Assert.Contains(bag.UPDATE_RUNE, codes);

                // A count of 0 takes a stack away; 5.2 takes away by instance id.
                Goods(new PGoods { id = 1, goodsId = 110001, count = 0 });
                Assert.Equal(4, bag.getGoodsCountInBag(110001));
                Singleton<RuneMode>.Instance.NeedReCheckTips = false;
                MemoryStream body = new MemoryStream();
                proto_util.writeUByte(body, 1);
                proto_util.writeLoopUInt(body, new List<uint> { 3 });
                WorldTests.Receive(5, 2, body);
                Assert.Null(bag.GetPGoodsById(3));
                Assert.True(Singleton<RuneMode>.Instance.NeedReCheckTips);

                // An item slot shows the stack's icon and count.
                ItemContainer slot = new GameObject("slot").AddComponent<ItemContainer>().initContainer();
                slot.setGoods(110001, 2);
                slot.updateGoodsSprite();
                Assert.Equal(("4", "4"), (slot.labelNumber.text, slot.GoodsInfo.count.ToString()));
                Assert.False(string.IsNullOrEmpty(slot.spriteIcon.spriteName));
            }
            finally
            {
                bag.dataUpdated -= listen;
                bag.goodsList.Clear();
            }
        }
    }
}
