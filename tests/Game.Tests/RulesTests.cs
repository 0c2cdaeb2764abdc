/*
 * Tests game rules that run locally once Game.Start has run. Server key strings set GameConfig's
 * modes. The SDK channel picks the money pay mode. GoodsConst works out item types, colours, purse
 * checks, worn equipment, stats and expiry. FormulaUtils computes growth values. LocalVarManager
 * stores values under a key prefixed with the player id. Tests that change shared singletons
 * (GameConfig, SDKManager, RoleMode, MeVo, the data path) save the old value and restore it in
 * finally, because later tests read the same instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Plugins.SDKManager;
using Assets.Scripts.com.game.consts;
using Assets.Scripts.com.game.module.Role.Goods;
using Com.Game.Module.Role;
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.SystemData;
using com.game.Public.Confirm;
using com.game.Public.LocalVar;
using com.game.vo;
using PCustomDataType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's rules that need no server: GameConfig's server keys and pay mode, GoodsConst's item
    /// rules and purse checks, FormulaUtils and the per-player LocalVarManager.
    /// </summary>
    public class RulesTests
    {
        public RulesTests()
        {
            Game.Start();
        }

        /// <summary>
        /// Builds one server key/value pair; the value stays text until GameConfig parses it.
        /// </summary>
        private static PKeyString Key(uint key, string val)
        {
            return new PKeyString { key = key, val = val };
        }

        private static SysEquipVo Equip(uint id)
        {
            // Reads the equipment row from the loaded data tables, so the stat numbers below
            // depend on those tables.
            return BaseDataMgr.instance.getEquipVo(id);
        }

        [Fact]
        public void ServerKeysSetFeatureModeGooglePayModeAndTimeCheckAndABadValueStopsTheRest()
        {
            // Saved so the finally block can put the three settings back for the other tests.
            FUNCTION_MODE funcMode = GameConfig.FuncMode;
            GOOGLE_PAY_MODE payMode = GameConfig.G_PAY_MODE;
            bool timeCheck = GameConfig.IsOpenQuickTimeCheck;
            try
            {
                // The server's settings reply (1.2). Key 300 is not read, so its text is never parsed.
                MemoryStream reply = new MemoryStream();
                // These two bytes come before the key list so that Dispatch sends the reply to the
                // settings handler.
                reply.WriteByte(1);
                reply.WriteByte(2);
                PKeyString.writeLoop(reply, new List<PKeyString> { Key(100, "1"), Key(101, "2"), Key(200, "5"), Key(300, "x") });
                com.game.AppNet.main.Dispatch(new com.net.NetData(reply.ToArray()));
                // Key 100 "1" gives NORMAL, key 101 "2" gives ONLY_OTHER, and key 200 "5" turns
                // the time check on, so a nonzero value that is not 1 also counts as on.
                Assert.Equal(FUNCTION_MODE.NORMAL, GameConfig.FuncMode);
                Assert.Equal(GOOGLE_PAY_MODE.ONLY_OTHER, GameConfig.G_PAY_MODE);
                Assert.True(GameConfig.IsOpenQuickTimeCheck);

                GameConfig.setKeyStringDic(new List<PKeyString> { Key(200, "0"), Key(100, "0") });
                Assert.False(GameConfig.IsOpenQuickTimeCheck);
                Assert.Equal(FUNCTION_MODE.TW_CHECK, GameConfig.FuncMode);
                // Key 101 is absent from this list, so the pay mode keeps its earlier value and is
                // not reset.
                Assert.Equal(GOOGLE_PAY_MODE.ONLY_OTHER, GameConfig.G_PAY_MODE);

                // Entries before the bad value are applied, the ones after it are not.
                Assert.Throws<FormatException>(() => GameConfig.setKeyStringDic(
                    new List<PKeyString> { Key(101, "1"), Key(100, "abc"), Key(200, "1") }));
                // Traced: 101 "1" has already set Contain_Other, 100 "abc" throws, and 200 "1" is
                // never reached, so the time check stays off from the step before.
                Assert.Equal(GOOGLE_PAY_MODE.Contain_Other, GameConfig.G_PAY_MODE);
                Assert.Equal(FUNCTION_MODE.TW_CHECK, GameConfig.FuncMode);
                Assert.False(GameConfig.IsOpenQuickTimeCheck);
            }
            finally
            {
                // The restore writes each saved enum as its integer text, which is the form
                // setKeyStringDic parses for these keys.
                GameConfig.setKeyStringDic(new List<PKeyString> { Key(100, ((int)funcMode).ToString()),
                    Key(101, ((int)payMode).ToString()), Key(200, timeCheck ? "1" : "0") });
            }
        }

        [Fact]
        public void PayModeFollowsTheChannelWithTaiwanBeforeEnglish()
        {
            // SDKType is shared by the whole process, so it is saved here and put back in finally.
            int sdkType = SDKManager.instance.SDKType;
            try
            {
                SDKManager.instance.SDKType = SDKChannelConstants.SDK_GOOGLEPLAY_TW;
                // initMoneyMode reads SDKType when it is called, so it must run again after each
                // change of channel.
                GameConfig.initMoneyMode();
                Assert.Equal(MONEY_PAY_MODE.GooglePay, GameConfig.Money_Pay_MODE);
                SDKManager.instance.SDKType = SDKChannelConstants.SDK_OFFICIAL_IOS_TW;
                GameConfig.initMoneyMode();
                Assert.Equal(MONEY_PAY_MODE.IOS, GameConfig.Money_Pay_MODE);
                SDKManager.instance.SDKType = SDKChannelConstants.SDK_OFFICIAL_TW;
                GameConfig.initMoneyMode();
                Assert.Equal(MONEY_PAY_MODE.Other, GameConfig.Money_Pay_MODE);
                SDKManager.instance.SDKType = SDKChannelConstants.SDK_TCL_ENG;
                GameConfig.initMoneyMode();
                Assert.Equal(MONEY_PAY_MODE.MOB_EN, GameConfig.Money_Pay_MODE);
                SDKManager.instance.SDKType = SDKChannelConstants.SDK_NONE;
                GameConfig.initMoneyMode();
                Assert.Equal(MONEY_PAY_MODE.NORMAL, GameConfig.Money_Pay_MODE);
            }
            finally
            {
                SDKManager.instance.SDKType = sdkType;
            }
        }

        [Fact]
        public void ItemTypesComeFromTheTrumpTableThenTheIdRange()
        {
            // 123 resolves through the trump table. 99999 and 100000 fall on either side of the id
            // boundary between equipment and base goods.
            Assert.Equal(ItemType.Trump, GoodsConst.getItemType(123));
            Assert.Equal(ItemType.Equip, GoodsConst.getItemType(99999));
            Assert.Equal(ItemType.BaseGoods, GoodsConst.getItemType(100000));

            Assert.True(GoodsConst.isTrumpExpItem(110001));
            // 130001 is counted as a rune further down, so only 110001 is trump experience here; 1
            // is outside every range.
            Assert.False(GoodsConst.isTrumpExpItem(130001));
            Assert.False(GoodsConst.isTrumpExpItem(1));

            Assert.True(GoodsConst.isFashion(40001));
            Assert.False(GoodsConst.isFashion(20000));
            Assert.False(GoodsConst.isFashion(900002));
        }

        [Fact]
        public void QualityGivesTheNameColourAndAnUnknownIdIsGray()
        {
            string name;
            Color color;
            Assert.True(GoodsConst.GetNameColor(900002, out name, out color));
            Assert.Equal("Gold", name);
            Assert.Equal(ColorConst.GOLD_COLOR, color);
            Assert.True(GoodsConst.GetNameColor(20000, out name, out color));
            Assert.Equal("Bronze Sword", name);
            Assert.Equal(ColorConst.GREEN_COLOR, color);
            // An unknown id returns false with an empty name, and GetColor falls back to gray.
            Assert.False(GoodsConst.GetNameColor(12345, out name, out color));
            Assert.Equal("", name);
            Assert.Equal(Color.gray, GoodsConst.GetColor(12345));

            Assert.Equal(new[] { 2, 1, 0 }, GoodsConst.GetGoodsOrEquipColorTypes(20000));
            // An unknown id gives white quality and zeros for the other two values.
            Assert.Equal(new[] { GoodsConst.WHITE, 0, 0 }, GoodsConst.GetGoodsOrEquipColorTypes(12345));
            Assert.Equal(ColorConst.BLUE_COLOR, GoodsConst.ConvertColor(GoodsConst.BLUE));
            // 8 lies past the known quality colours, so ConvertColor returns gray.
            Assert.Equal(Color.gray, GoodsConst.ConvertColor(8));
            // EQUIP_QUALITY_NAME is zero-based while the quality constants start at 1, hence the
            // minus one.
            Assert.Equal("Dark gold", GoodsConst.EQUIP_QUALITY_NAME[GoodsConst.DARKGOLDEN - 1]);
        }

        [Fact]
        public void ShortGoldOpensTheGuideToTheGoldAndRunsTheCallback()
        {
            // gold and diamond are set directly on MeVo, so these tests do not depend on the
            // values earlier tests left.
            MeVo.instance.gold = 100;
            int called = 0;
            // Exactly enough counts as enough: no guide opens and the callback does not run.
            Assert.True(GoodsConst.isGoldEnough(100, () => called++));
            Assert.False(GoodsGuideToGetView.Instance.IsOpened);
            Assert.Equal(0, called);

            // One short: the callback runs at once, before any click, and the guide to getting
            // gold opens.
            Assert.False(GoodsConst.isGoldEnough(101, () => called++));
            Assert.Equal(1, called);
            Assert.True(GoodsGuideToGetView.Instance.IsOpened);
            Assert.Equal("Gold", Game.Label("HighLayer/GoodsGuideToGetView/name"));
            // Closing through its button leaves the guide closed for later tests.
            Game.Do("click HighLayer/GoodsGuideToGetView/btn_close");
            Assert.False(GoodsGuideToGetView.Instance.IsOpened);
        }

        [Fact]
        public void ShortDiamondsAskToRechargeAndOnlyRechargeRunsTheCallback()
        {
            MeVo.instance.diamond = 50;
            int called = 0;
            Assert.True(GoodsConst.isDiamEnough(50, () => called++));
            Assert.False(ConfirmView.Instance.IsOpened);

            Assert.False(GoodsConst.isDiamEnough(60, () => called++));
            Assert.True(ConfirmView.Instance.IsOpened);
            Assert.Equal("Not enough diamonds. Recharge now?", Game.Label("HighLayer/ConfirmView/tips"));
            Assert.Equal("Cancel", Game.Label("HighLayer/ConfirmView/btn_cancel/label"));
            // Cancel only closes the dialog; the callback is not run.
            Game.Do("click HighLayer/ConfirmView/btn_cancel");
            Assert.False(ConfirmView.Instance.IsOpened);
            Assert.Equal(0, called);

            Assert.False(GoodsConst.isDiamEnough(60, () => called++));
            Assert.Equal("Recharge", Game.Label("HighLayer/ConfirmView/btn_ok/label"));
            // OK both runs the callback and opens the mall, which is closed next so later tests
            // start without it.
            Game.Do("click HighLayer/ConfirmView/btn_ok");
            Assert.False(ConfirmView.Instance.IsOpened);
            Assert.Equal(1, called);
            Assert.True(com.game.module.Mall.MallMainView.Instance.IsOpened);
            com.game.module.Mall.MallMainView.Instance.CloseView();
        }

        [Fact]
        public void WornEquipmentIsFoundByInstanceIdGoodsIdAndSlot()
        {
            // equipList holds PGoods, where id is the instance id and goodsId points into the
            // equipment table.
            RoleMode.Instance.equipList = new List<PGoods>
            {
                new PGoods { id = 1, goodsId = 20000 },
                new PGoods { id = 2, goodsId = 40001 }
            };
            try
            {
                Assert.Equal("Bronze Sword", GoodsConst.GetEquipVoById(1).name);
                // GetEquipVoById looks by instance id, so the goods id 20000 finds nothing.
                Assert.Null(GoodsConst.GetEquipVoById(20000));
                Assert.Equal(2u, GoodsConst.GetEquipPGoodsInfoByGoodsId(40001).id);
                Assert.Null(GoodsConst.GetEquipPGoodsInfoById(3));
                Assert.Equal(40001, GoodsConst.GetEquipBuyPos(GoodsConst.POS_FASHION).id);
                // The costume fills the fashion slot; nothing is worn in the wing slot.
                Assert.Null(GoodsConst.GetEquipBuyPos(GoodsConst.POS_WING));

                // The costume's closet row names skill 1001; the weapon has no closet row.
                Assert.Equal(1001, GoodsConst.GetFashionOrGodWeaponSkill(GoodsConst.POS_FASHION).id);
                Assert.Null(GoodsConst.GetFashionOrGodWeaponSkill(GoodsConst.POS_WEAPON));
                Assert.Null(GoodsConst.GetFashionOrGodWeaponSkill(GoodsConst.POS_GOD));
            }
            finally
            {
                // Left empty so that later tests see no worn equipment.
                RoleMode.Instance.equipList = new List<PGoods>();
            }
        }

        [Fact]
        public void EnhanceAndQualityScaleTheEquipmentStatsAndFightPoint()
        {
            // Bronze Sword: att [100,10], crit [20,2], gold att [30,3]; enhances att; table tier 2
            // (110 %). Tier 3 is 120 %.
            SysEquipVo sword = Equip(20000);
            PEquip equip = new PEquip { color = 3, stren = 5 };
            // The expected values fit enhance 5 * 10 = 50 at tier 3 (120 %), giving an extra 60.
            // With no PEquip the extra is 0.
            Assert.Equal(60, GoodsConst.getEquipAdditionProperty(sword, equip));
            Assert.Equal(0, GoodsConst.getEquipAdditionProperty(sword, null));
            // A base of 100 becomes (100 + 50) * 1.2 = 180. With no PEquip, table tier 2 gives 100
            // * 1.1 = 110.
            Assert.Equal(180, GoodsConst.getEquipAdditionProperty(100u, sword, equip));
            Assert.Equal(110, GoodsConst.getEquipAdditionProperty(100u, sword, null));

            // att 160 and crit 80 at 110 %: 176 + 0.5 * 88; the gold attack is left out.
            Assert.Equal(220d, GoodsConst.getEquipPower(sword, equip));

            // Two attack runes add up: 200 att + 0.04 * 500 hp + 0.5 * 20 crit.
            Assert.Equal(230d, GoodsConst.getEquipRuneFightpoint(new List<uint> { 130001, 130001, 130002, 130003 }));
        }

        [Fact]
        public void AnUnwornCostumeGivesATenthOfItsStatsPerStar()
        {
            SysClosetVo robe = BaseDataMgr.instance.GetDataById<SysClosetVo>(40001);
            // Worn at star 3 the robe gives att 30 and hp 300. def is still listed in the
            // dictionary, with 0.
            Dictionary<PropertyConst, int> worn = GoodsConst.GetFashionRealAttrs(robe, 3, true);
            Assert.Equal(30, worn[PropertyConst.att]);
            Assert.Equal(300, worn[PropertyConst.hp]);
            Assert.Equal(0, worn[PropertyConst.def]);
            // Unworn, each star gives a tenth of the worn value: 30 * 0.1 * 3 = 9.
            Assert.Equal(9, GoodsConst.GetFashionRealAttrs(robe, 3, false)[PropertyConst.att]);

            // Star 0 reads as star 1; stars past the cap read the last value.
            Assert.Equal(10, GoodsConst.GetFashionBaseAttrs(robe, 0)[PropertyConst.att]);
            Assert.Equal(110, GoodsConst.GetFashionBaseAttrs(robe, 20)[PropertyConst.att]);
        }

        [Fact]
        public void GoodsExpireOnceTheServerTimePassesTheirTimeAndZeroNeverExpires()
        {
            // Expiry is checked against the server timestamp, so offsets from it keep the test
            // independent of the local clock.
            uint now = (uint)ServerTime.Instance.Timestamp;
            // An expire of 0 means no end time at all, not a time long past.
            Assert.False(GoodsConst.isExpire(new PGoods { expire = 0 }));
            Assert.True(GoodsConst.isExpire(new PGoods { expire = now - 60 }));
            Assert.False(GoodsConst.isExpire(new PGoods { expire = now + 3600 }));
        }

        [Fact]
        public void GrowthFormulasAndAnIntRatioTakesTheThresholdFormula()
        {
            // Double ratios compound: 100 * 1.1^2 = 121 and 50 * 2^2 = 200.
            Assert.Equal(121, FormulaUtils.strength(100, 2, 1.1));
            Assert.Equal(200, FormulaUtils.xianshu(50, 2, 2.0));
            // 100 + (5 + 4) * 10 * 5 / 100 = 104.5, floored.
            Assert.Equal(104, FormulaUtils.strength(100, 5, 10));
            // Int arguments take the int formula: 100 + (2 + 4) * 2 * 2 / 100 = 100.24, floored to
            // 100.
            Assert.Equal(100, FormulaUtils.strength(100, 2, 2));
            Assert.Equal(350, FormulaUtils.stregthCost(50, 3));
        }

        [Fact]
        public void LocalValuesAreKeptPerPlayerAndResetClearsOnlyTheListedTutorialSteps()
        {
            uint id = MeVo.instance.Id;
            string dataPath = Application.persistentDataPath;
            // PlayerPrefs writes under persistentDataPath, so a temporary folder per process keeps
            // real saved values out of the test.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId);
            try
            {
                MeVo.instance.Id = 7;
                LocalVarManager.SetInt("Rules_Music", 3);
                LocalVarManager.SetString("Rules_Name", "hero");
                // Stored keys are the player id followed by the name, which is why player 8 below
                // sees nothing of player 7.
                Assert.Equal(3, PlayerPrefs.GetInt("7Rules_Music"));
                MeVo.instance.Id = 8;
                Assert.Equal(0, LocalVarManager.GetInt("Rules_Music"));
                // A missing string returns the default passed in, and a missing int returns 0.
                Assert.Equal("none", LocalVarManager.GetString("Rules_Name", "none"));
                MeVo.instance.Id = 7;
                Assert.Equal(3, LocalVarManager.GetInt("Rules_Music"));
                Assert.Equal("hero", LocalVarManager.GetString("Rules_Name", "none"));

                // The cache keeps text, so a float read back as an int does not parse.
                LocalVarManager.SetFloat("Rules_Volume", 1.5f);
                Assert.Equal(1.5f, LocalVarManager.GetFloat("Rules_Volume"));
                Assert.Throws<FormatException>(() => LocalVarManager.GetInt("Rules_Volume"));

                LocalVarManager.SetBool("Newbie_Step_Send102", true);
                LocalVarManager.SetBool("Newbie_Step_Send101", true);
                // ResetData clears only the tutorial steps it lists, writing 0 to the stored
                // value: step 102 is listed and step 101 is not.
                LocalVarManager.ResetData();
                Assert.False(LocalVarManager.GetBool("Newbie_Step_Send102"));
                Assert.Equal(0, PlayerPrefs.GetInt("7Newbie_Step_Send102", 1));
                Assert.True(LocalVarManager.GetBool("Newbie_Step_Send101"));
            }
            finally
            {
                MeVo.instance.Id = id;
                // The folder is deleted while persistentDataPath still points at it, and only then
                // is the old path restored.
                Directory.Delete(Application.persistentDataPath, true);
                Application.persistentDataPath = dataPath;
            }
        }
    }
}
