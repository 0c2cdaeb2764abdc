/*
 * Drives one row of the trump experience screen: it shows a trump's icon, name, stars, level and
 * experience bar, and turns taps or holds on the row into experience-item uses. A tap, or a hold
 * during which the list has not scrolled, calls TrumpExpView.UseExp, which checks the selected
 * goods and calls back CheckUseExp with that item's experience value. CheckUseExp starts
 * UseExpItem, which feeds the value into the trump in timed steps, levels it up through
 * getTrumpInfoAfterAdd and refreshes the bar. totalExp is nonzero only while such an animation
 * runs, and the input paths check it so one use finishes before the next starts; while the row
 * stays held, each finished use schedules another.
 */
using com.game;
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.Guide;
using com.game.module.test;
using com.game.Public;
using com.game.Public.Message;
using com.game.Public.UICommon;
using com.game.vo;
using Com.Game.Module.Manager;
using System.Collections.Generic;
using UnityEngine;
using PCustomDataType;

namespace Com.Game.Module.Trump
{
    class TrumpExpItem
    {
        /// <summary>
        /// Root of the row; SetTrumpInfo activates it once a trump is bound.
        /// </summary>
        public GameObject trumpExpGameObejct;

        TrumpVo trumpInfo;
        GameObject trumpObj;
        public Button btnFabao;
        UILabel labNum;
        UILabel labName;
        UILabel labLevel;
        UISprite fiveIcon;
        List<UISprite> starIcons;
        UISlider sldExp;
        UILabel labLevelUp;

        /// <summary>
        /// Items used since the row was last reset, shown as ×num; expUseFinished and SetTrumpInfo
        /// set it back to 0.
        /// </summary>
        int num = 0;
        /// <summary>
        /// Whether the row is held down, read by TryUseExp and UseExpItem to keep repeating uses
        /// while the hold lasts.
        /// </summary>
        bool isPress = false;
        /// <summary>
        /// Experience of the item use being animated; zero means idle and is checked before a new
        /// use starts.
        /// </summary>
        private int totalExp = 0;
        /// <summary>
        /// Scroll view position when the press began, compared 0.3 s later to tell a hold from a
        /// drag.
        /// </summary>
        private Vector3 lastScrollViewPosition;
        /// <summary>
        /// Part of totalExp already added by UseExpItem's steps.
        /// </summary>
        private int hadAdd = 0;

        public TrumpExpItem() { }

        /// <summary>
        /// 初始化模块
        /// </summary>
        /// <param name="obj">模块的根节点</param>
        public void Init(GameObject obj)
        {
            this.trumpExpGameObejct = obj;
            initView();
        }
        private void initView()
        {
            // Children are found by path; the seven star sprites are collected in order so
            // SetTrumpInfo can show the first star-count of them.
            trumpObj = trumpExpGameObejct.FindChild("head");
            btnFabao = trumpExpGameObejct.FindInChild<Button>(string.Empty);
            fiveIcon = trumpExpGameObejct.FindInChild<UISprite>("trumptype/icon");
            starIcons = new List<UISprite>();
            for (int a = 1; a <= 7; a++)
            {
                UISprite star = trumpExpGameObejct.FindInChild<UISprite>("stars/" + a);
                starIcons.Add(star);
            }
            labName = trumpExpGameObejct.FindInChild<UILabel>("name");
            labNum = trumpExpGameObejct.FindInChild<UILabel>("num");
            labLevel = trumpExpGameObejct.FindInChild<UILabel>("level/label");
            sldExp = trumpExpGameObejct.FindInChild<UISlider>("exp");
            btnFabao.onPress += FabaoOnPress;
            btnFabao.onClick += FabaoOnClick;
        }
        private void FabaoOnPress(GameObject go, bool press)
        {
            // Release only clears isPress; a press with no use animating remembers the scroll
            // position and checks again after 0.3 s.
            isPress = press;
            if (isPress && totalExp == 0)
            {
                lastScrollViewPosition = TrumpExpView.Instance.trumpScrollView.gameObject.transform.localPosition;
                vp_Timer.In(0.3f, TryUseExp); 
            }
        }
        private void FabaoOnClick(GameObject go)
        {
            if (totalExp == 0)
            {
                TrumpExpView.Instance.UseExp( this, trumpInfo);
            }
        }

        private void TryUseExp()
        {
            // Uses an item only if the row is still held, idle, and the list moved less than 5
            // units since the press (3 units of drift counts as a hold, 12 as a scroll); otherwise
            // it ends the sequence and scrolling comes back.
            if (TrumpExpView.Instance.trumpScrollView == null || TrumpExpView.Instance.trumpScrollView.gameObject == null)
            {
                return;
            }
            float pos = Mathf.Abs(TrumpExpView.Instance.trumpScrollView.gameObject.transform.localPosition.y - lastScrollViewPosition.y);
            if (isPress && pos < 5 && totalExp == 0)
            {
                TrumpExpView.Instance.UseExp(this, trumpInfo);
            }
            else
            {
                expUseFinished();
            }
        }

        /// <summary>
        /// 1 OK 0 蛮牛已满级
        /// </summary>
        /// <param name="addValue"></param>
        /// <returns></returns>
        public int CheckUseExp(int addValue)
        {
            // Refuses only when the trump is at the player's level and this item would fill its
            // bar; below that level any overflow turns into level-ups. Returns 1 on success, which
            // UseExp subtracts from the goods count.
            int exp = TrumpLogic.GetMaxExp(trumpInfo.pTrump.level);
            if (trumpInfo.pTrump.level == MeVo.instance.Level && trumpInfo.pTrump.exp + addValue >= exp)
            {
                MessageManager.Show(LanguageManager.GetWord("TrumpExpItem_100"));
                return 0;
            }
            // The whole item value becomes totalExp and hadAdd restarts at zero before the first
            // step.
            this.totalExp = addValue;
            this.num++;
            this.labNum.text = "×" + this.num;
            NGUITools.SetActive(labNum.gameObject, true);
            hadAdd = 0;
            UseExpItem();
            return 1;
        }
        /// <summary>
        /// 替换经验
        /// </summary>
        public void UseExpItem()
        {
            // Scrolling is frozen while experience is fed in; expUseFinished turns it back on.
            TrumpExpView.Instance.disableTrumpScroll(true);
            int maxExp = TrumpLogic.GetMaxExp(trumpInfo.pTrump.level);

            // Each step adds half the item's value, at least 1, and the last step takes what
            // remains. Example: totalExp 101 gives 50, then since 50*2+50 > 101 the second step is
            // 51; totalExp 3 gives steps of 1, 1, 1.
            int perExp = Mathf.Max(1, totalExp / 2);
            perExp = perExp * 2 + hadAdd > totalExp ? totalExp - hadAdd : perExp;
            if (trumpInfo.pTrump.exp + perExp >= maxExp)
            {
                // Reaching the top of the bar at the player's level stops the animation here;
                // totalExp is cleared so the row accepts taps again.
                if (trumpInfo.pTrump.level >= MeVo.instance.Level)
                {
                    MessageManager.Show(LanguageManager.GetWord("TrumpExpItem_200"));
                    NGUITools.SetActive(labNum.gameObject, false);
                    this.totalExp = 0;
                    expUseFinished();
                    return;
                }
                // Crossing the bar below the player's level rolls the step into level-ups, writing
                // the new exp and level into the trump's data.
                getTrumpInfoAfterAdd(trumpInfo.pTrump, perExp, out trumpInfo.pTrump.exp, out trumpInfo.pTrump.level);
                ShowLevelUpEffect();
            }
            else
            {
                trumpInfo.pTrump.exp = (uint)(trumpInfo.pTrump.exp + perExp);
            }
            // Once the steps add up to totalExp the use ends: a held row tries another use after
            // 0.03 s, a released one ends the sequence after 0.1 s.
            hadAdd += perExp;
            if (hadAdd < this.totalExp)
            {
                vp_Timer.In(0.03f, delegate()
                {
                    UseExpItem();
                });
            }
            else
            {
                this.totalExp = 0;
                if (isPress)
                {
                    vp_Timer.In(0.03f, TryUseExp);
                }
                else
                {
                    vp_Timer.In(0.1f, delegate()
                    {
                        expUseFinished();
                    });
                }
            }
            ShowExpInfo();
        }
        public void ShowLevelUpEffect()
        {
        }
        /// <summary>
        /// 替换完成
        /// </summary>
        public void expUseFinished()
        {
            // Ends a sequence by hiding the ×num label, resetting the counter and letting the list
            // scroll; UseExp also calls it when no goods can be used.
            if (labNum != null)
            {
                NGUITools.SetActive(labNum.gameObject, false);
                this.num = 0;
            }
            TrumpExpView.Instance.disableTrumpScroll(false);
        }

        /// <summary>
        /// 设置蛮牛信息
        /// </summary>
        public void SetTrumpInfo(TrumpVo info)
        {
            // Binds a trump to the row and redraws it; the star loop shows stars whose index is
            // below the trump's star count, so 3 shows the first three of seven.
            this.trumpInfo = info;
            this.num = 0;
            ItemManager.Instance.InitItemByUId(trumpObj, TrumpVo.long2int(this.trumpInfo.Id), ItemType.Trump);
            NGUITools.SetActive(this.labNum.gameObject, false);
            this.labName.text = TrumpLogic.GetGradeDes(this.trumpInfo.pTrump.quality, this.trumpInfo.SysTrump.name);
            this.fiveIcon.spriteName = UIUtils.GetFiveImageName(this.trumpInfo.SysTrump.title);
            for (int a = 0; a < this.starIcons.Count; a++)
            {
                NGUITools.SetActive(this.starIcons[a].gameObject, a < this.trumpInfo.pTrump.star);
            }
            ItemManager.Instance.InitItem(this.btnFabao.gameObject, info.SysTrump.id, ItemType.Trump);
            ShowExpInfo();
            this.trumpExpGameObejct.SetActive(true);
        }

        public void ShowExpInfo()
        {
            // The bar fill is exp divided by the current level's maximum, e.g. 30 of 200 gives
            // 0.15.
            int maxExp = TrumpLogic.GetMaxExp(this.trumpInfo.pTrump.level);
            this.sldExp.value = (((float)this.trumpInfo.pTrump.exp) / ((float)maxExp));
            this.labLevel.text = "LV:" + this.trumpInfo.pTrump.level;
        }

        private void getTrumpInfoAfterAdd(PTrump ptrump, int expAdd, out uint expOut, out ushort lvOut)
        {
            // Spends expAdd level by level: each time the current level's maximum is reached, the
            // amount still needed is subtracted, exp resets to 0 and the level rises. Example:
            // level 3 at 80 of 100 plus 50 becomes level 4 at 30. The loop also stops when a
            // level's maximum is 0.
            int maxExp = 0;
            expOut = ptrump.exp;
            lvOut = ptrump.level;
            maxExp = TrumpLogic.GetMaxExp(lvOut);
            while (expAdd > 0 && maxExp != 0)
            {
                maxExp = TrumpLogic.GetMaxExp(lvOut);
                if (expOut + expAdd >= maxExp)
                {
                    expAdd -= maxExp - (int)expOut;
                    expOut = 0;
                    lvOut++;
                }
                else
                {
                    expOut = (uint)(expOut + expAdd);
                    expAdd = 0;
                }
            }
            // The result never goes above the player's level; if it would, the trump stays at that
            // level with a full bar.
            if (lvOut > MeVo.instance.Level)
            {
                lvOut = (ushort)MeVo.instance.Level;
                expOut = (uint)TrumpLogic.GetMaxExp(lvOut);
            }
        }
    }
}
