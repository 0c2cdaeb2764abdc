/*
 * Tests small pieces that several screens share. BatchLoader calls back once after a set of
 * bundles is cached. TaskNpcEffect places a quest icon above an NPC's collider and hides it for id
 * 0. MailUtil sorts mails and finds one by id in MailMode's list. Shared state (the mail list and
 * the NPC's objects) is restored or destroyed in finally.
 */
using System.Collections.Generic;
using com.game.manager;
using com.game.module.Mail;
using com.game.module.test;
using com.u3d.bases.display;
using com.u3d.bases.display.vo;
using PCustomDataType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The small pieces the screens share: BatchLoader, the quest icon over an NPC (TaskNpcEffect)
    /// and the mail list helpers (MailUtil).
    /// </summary>
    public class SharedPiecesTests
    {
        public SharedPiecesTests()
        {
            Game.Start();
        }

        [Fact]
        public void BatchLoaderCallsBackOnceWhenEveryAssetHasLoaded()
        {
            List<string> urls = new List<string> { "UI/Batch/a.assetbundle", "UI/Batch/b.assetbundle", "UI/Batch/c.assetbundle" };
            int calls = 0;
            bool allLoaded = false;
            // The callback counts its calls and checks the cache itself, so a callback fired
            // before every asset has loaded would fail the test.
            BatchLoader.Load(urls, delegate()
            {
                calls++;
                allLoaded = urls.TrueForAll(url => AssetManager.Instance.TryGetCache(url) != null);
            });
            Assert.Equal(1, calls);
            Assert.True(allLoaded);
        }

        [Fact]
        public void TheQuestIconStandsOverTheNpcOnceItHasAColliderAndIdZeroHidesIt()
        {
            BaseDisplay npc = new BaseDisplay();
            npc.SetVo(new DisplayVo { Type = DisplayType.NPC, Id = 7 });
            try
            {
                TaskNpcEffect icon = npc.GoBase.AddMissingComponent<TaskNpcEffect>();
                icon.Display = npc;
                icon.EffectId = 3;
                // With no collider on the cloth yet, the id is not kept and no effect object is
                // made.
                Assert.Equal(0, icon.EffectId);
                Assert.Null(npc.GoBase.transform.Find("effect_3"));

                BoxCollider box = npc.GoCloth.AddComponent<BoxCollider>();
                box.center = new Vector3(0f, 1f, 0f);
                box.size = new Vector3(1f, 2f, 1f);
                // Expected height traced: the collider top is (1 + 2 / 2) * 1.5 = 3, and the icon
                // sits 0.5 above that, at 3.5.
                npc.GoCloth.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                icon.EffectId = 3;
                GameObject effect = npc.GoBase.transform.Find("effect_3").gameObject;
                Assert.Equal(new Vector3(0f, 3.5f, 0f), effect.transform.localPosition);
                // After two seconds of frames the effect still exists and is active.
                PlayerLoop.Run(2f);
                Assert.True(effect != null && effect.activeSelf);

                icon.EffectId = 0;
                // Id 0 deactivates the same object rather than destroying it.
                Assert.False(effect.activeSelf);
            }
            finally
            {
                Object.Destroy(npc.GoBase);
                // Unity destroys objects at the end of a frame, so one frame runs to finish
                // removing the NPC.
                PlayerLoop.RunFrame(1f / 30);
            }
        }

        private static PMailBasicInfo Mail(uint id, byte status, uint sendTime)
        {
            return new PMailBasicInfo { id = id, status = status, sendTime = sendTime };
        }

        [Fact]
        public void MailsSortWithStatusOneFirstThenNewestFirst()
        {
            List<PMailBasicInfo> mails = new List<PMailBasicInfo> { Mail(1, 0, 100), Mail(2, 1, 50), Mail(3, 0, 300), Mail(4, 1, 200) };
            mails.Sort(MailUtil.SortMailList);
            // Status 1 comes first, newest first: 4 (200) then 2 (50). Then status 0 newest first:
            // 3 (300) then 1 (100).
            Assert.Equal(new uint[] { 4, 2, 3, 1 }, mails.ConvertAll(m => m.id).ToArray());
        }

        [Fact]
        public void AMailIsFoundByIdInTheModesList()
        {
            // MailMode is a shared singleton, so its list is saved and put back in finally.
            List<PMailBasicInfo> before = Singleton<MailMode>.Instance.MailListInfoVo.MailList;
            try
            {
                Singleton<MailMode>.Instance.MailListInfoVo.MailList = new List<PMailBasicInfo> { Mail(8, 0, 1), Mail(9, 1, 2) };
                Assert.Equal(1, MailUtil.findMailDataByID(9).status);
                // An id that is not in the list returns null.
                Assert.Null(MailUtil.findMailDataByID(10));
            }
            finally
            {
                Singleton<MailMode>.Instance.MailListInfoVo.MailList = before;
            }
        }
    }
}
