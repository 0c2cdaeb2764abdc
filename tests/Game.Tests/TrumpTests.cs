using System.Collections.Generic;
using System.IO;
using com.game.module.main;
using com.game.vo;
using Com.Game.Module.Trump;
using PCustomDataType;
using Xunit;

namespace Game.Tests
{
    public class TrumpTests
    {
        public TrumpTests()
        {
            Game.Start();
            // The pet list's control listens once the player is in the world (AppFacde.InitAfterIntoScene).
            WorldTests.LogIn();
        }

        [Fact]
        public void ThePetListReplyFillsTrumpModeAndAnUnknownIdFindsNone()
        {
            // Pet 501 is table row 123 (Flame Fox) with its skill slots 1 (attack +20 a level) at
            // level 2 and 3 (hp +100 a level) at level 1; pet 502 is of a config id the table lacks.
            PTrump fox = new PTrump { id = 501, trumpId = 123, level = 7, star = 2 };
            fox.skills.Add(new PPetSkill { id = 1, lvl = 2 });
            fox.skills.Add(new PPetSkill { id = 3, lvl = 1 });
            MemoryStream body = new MemoryStream();
            PTrump.writeLoop(body, new List<PTrump> { fox, new PTrump { id = 502, trumpId = 999 } });
            try
            {
                WorldTests.Receive(38, 1, body);
                TrumpMode mode = TrumpMode.Instance;
                Assert.Equal(2, mode.AllTrumps.Count);
                TrumpVo vo = mode.GetTrumpById(501);
                Assert.Equal(("Flame Fox", 7, 40u, 100u, 0u), (vo.Name, vo.Level, vo.Att, vo.Hp, vo.Def));
                Assert.Same(vo, mode.GetTrumpByTrumpId(123));
                Assert.Equal(1, mode.GetTrumpIndexById(502));
                Assert.True(mode.CheckHasPet());
                Assert.Null(mode.GetTrumpById(777));
                Assert.Equal(-1, mode.GetTrumpIndexById(777));
            }
            finally
            {
                TrumpMode.Instance.SetTrumpList(new List<PTrump>());
            }
            Assert.False(TrumpMode.Instance.CheckHasPet());
        }

        [Fact]
        public void TheMainUiOpensWhenThePlayerEntersTheWorld()
        {
            MainView.Instance.CloseView();
            WorldTests.LogIn();
            Assert.True(MainView.Instance.IsOpened);
            Assert.True(Game.Active("NoneLayer/MainView"));
        }
    }
}
