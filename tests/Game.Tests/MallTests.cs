using com.game.consts;
using com.game.module.Mall;
using com.game.module.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The mall, top-up and rewards: the shops, the mall's pay and first-purchase tabs, the VIP
    /// offers, the point exchange, sign-in, gifts, the roulette and buying gold.
    /// </summary>
    public class MallTests
    {
        public MallTests()
        {
            Game.Start();
        }

        [Fact]
        public void TheDuelsShopOpensTheConversionTabAtTheDuelShopAndAnotherTabOpensItsShop()
        {
            MallShopView.Instance.OpenView(MallShopView.OpenType.Conversion, StoreShopConst.StoreType.LongHuScoreStore);
            try
            {
                PlayerLoop.RunFrame(1f / 30);
                const string tabs = "TopLayer/MallShopView/conversion/tab/scrollview/Grid/";
                Assert.Equal("Duel shop", Game.Label("TopLayer/MallShopView/conversion/StoreView/title"));
                Assert.Equal(StoreShopConst.StoreType.SHOPTYPE_PVPDUEL, StoreShopView.Instance.storeType);

                // The art groups the tabs; here the one that is on is turned off first.
                Game.Do("click " + tabs + "toggle2");
                Game.Do("click " + tabs + "toggle4");
                Assert.Equal("Expedition shop", Game.Label("TopLayer/MallShopView/conversion/StoreView/title"));
            }
            finally
            {
                MallShopView.Instance.CloseView();
            }
            PlayerLoop.RunFrame(1f / 30);
            Assert.False(StoreShopView.Instance.IsOpened);
        }
    }
}
