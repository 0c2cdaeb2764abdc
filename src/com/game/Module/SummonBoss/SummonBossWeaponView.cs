/*
 * Serves both boss screens through the virtual BossType, which SummonBossFashionView overrides
 * along with url. Every request and child view below reads BossType, so one class drives both.
 * Opening the screen closes ExperienceView and asks the mode for this type's bosses. The buttons
 * open the history or the rank view for the same type.
 */
using System.Collections.Generic;
using com.game.module.test;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.SummonBoss
{
    /// <summary>
    /// The weapon bosses' screen (SummonBossFashionView: the costume bosses'). Opening it asks for
    /// the bosses; "btn_history" shows who summoned them, "btn_track" when the first boss came and
    /// went.
    /// </summary>
    public class SummonBossWeaponView : BaseView<SummonBossWeaponView>
    {
        public override string url
        {
            get { return "UI/SummonBoss/SummonBossWeaponView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        protected virtual byte BossType
        {
            get { return SummonBossMode.BossTypeWeapon; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            FindInChild<Button>("btn_history").onClick = delegate(GameObject go)
            {
                Singleton<SummonBossHistoryView>.Instance.OpenView(BossType);
            };
            FindInChild<Button>("btn_track").onClick = delegate(GameObject go)
            {
                // The list is whatever the mode holds now, so it may be null or empty before the
                // reply to the opening request arrives; then the button does nothing.
                List<PSummonBoss> bosses = Singleton<SummonBossMode>.Instance.GetSummonBoss(BossType);
                if (bosses != null && bosses.Count > 0)
                {
                    // Only the first boss's seqId is passed.
                    Singleton<SummonBossRankView>.Instance.OpenView(bosses[0].seqId);
                }
            };
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExperienceView>.Instance.CloseView();
            // Each opening asks again, so the list is refreshed every time the screen shows.
            Singleton<SummonBossMode>.Instance.RequestSummonBossInfo(BossType);
        }
    }
}
