/*
 * Drives one row of a level-up item list: it shows an item's name, bag count and bonus, and turns
 * presses on its use button into exp grants. A short tap grants one item. Holding past delayTime
 * grants a growing batch about every 0.1 s from update(), which the owning view must call each
 * frame. Each grant goes to useGoodsProessHandler, which applies the exp locally and calls
 * updateNum to move the batch from goodsNum into useNum. The running useNum total is later passed
 * to useGoodsHandler, either on release or from update once the press has ended.
 */
namespace com.game.module.tiangong.view
{
    using com.game.data;
    using com.game.manager;
    using com.game.module.test;
    using com.game.Public.Message;
    using com.game.vo;
    using Com.Game.Module.Role;
    using UnityEngine;

    public class TianGongGoodsView : SimpleView
    {
        public UILabel lab_name;
        public UILabel lab_num;
        public UILabel lab_effect;
        public Button btn_use;
        public GameObject goodsItem;
        /// <summary>
        /// Bag count as this row sees it: lowered locally by updateNum after each grant and
        /// reloaded from the bag by resetNum or setInfo.
        /// </summary>
        public int goodsNum;
        /// <summary>
        /// Batch size of the latest hold tick, recomputed from the press duration on every tick.
        /// </summary>
        private int useGoodsNumSpeed = 1;
        /// <summary>
        /// Seconds a press must last before it counts as a hold rather than a tap.
        /// </summary>
        private float delayTime = 0.5f;
        /// <summary>
        /// Items granted since the press began that have not yet been reported to useGoodsHandler.
        /// </summary>
        public int useNum;
        /// <summary>
        /// True while a press is active; the owning view also clears it to stop a hold when a level
        /// limit is reached.
        /// </summary>
        public bool btnPressState;
        private float pressTime;
        public UseGoodsProess useGoodsProessHandler;
        public UseGoods useGoodsHandler;
        public SysItemVo sysItemVo;
        public TianGongItemVO vo;
        private float lastTime;
        /// <summary>
        /// Batch size of the last grant, waiting for updateNum to apply it to the counts.
        /// </summary>
        private int currProessUseNum;

        protected override void Init()
        {
            this.lab_name = base.FindInChild<UILabel>("lab_name");
            this.lab_num = base.FindInChild<UILabel>("lab_num");
            this.lab_effect = base.FindInChild<UILabel>("lab_effect");
            this.btn_use = base.FindInChild<Button>("btn_use");
            this.btn_use.onPress = new UIWidgetContainer.BoolDelegate(this.OnUseBtnPress);
            this.goodsItem = base.FindChild("btn_GoodsItem");
        }

        private void OnUseBtnPress(GameObject go, bool state)
        {
            // Repeated events with the same state are ignored, so each press-down and release is
            // handled once.
            if (this.btnPressState == state)
            {
                return;
            }
            // With nothing left in the bag, a message is shown and btnPressState stays unchanged.
            if (this.goodsNum <= 0)
            {
                MessageManager.Show(LanguageManager.GetWord("TianGongGoodsView_200"));
            }
            else
            {
                if (state)
                {
                    // Level limits are checked only on press-down: the press is refused once this
                    // entry's level reaches the player's level or 100, while a release still goes
                    // through.
                    if (this.vo.pvo.lvl >= MeVo.instance.Level)
                    {
                        MessageManager.Show(LanguageManager.GetWord("TianGongGoodsView_300"));
                        return;
                    }
                    if (this.vo.pvo.lvl >= 100)
                    {
                        MessageManager.Show(LanguageManager.GetWord("TianGongGoodsView_400"));
                        return;
                    }
                }
                this.btnPressState = state;
                if (state)
                {
                    this.pressTime = Time.realtimeSinceStartup;
                    this.useNum = 0;
                }
                else if ((Time.realtimeSinceStartup - this.pressTime) <= this.delayTime)
                {
                    // A release within delayTime is a tap, and update has granted nothing yet. One
                    // item is granted and the total is reported at once: for a 0.3 s tap, useNum
                    // goes 0 to 1 in updateNum and useGoodsHandler receives 1.
                    this.currProessUseNum = 1;
                    this.useGoodsProessHandler(this, this.currProessUseNum);
                    this.useGoodsHandler(this, this.useNum);
                    this.useNum = 0;
                }
                else
                {
                    // A release after a hold only reports the total, because the batches were
                    // already granted tick by tick in update.
                    this.useGoodsHandler(this, this.useNum);
                    this.useNum = 0;
                }
            }
        }

        /// <summary>
        /// Reloads the count from the bag and disables the button at zero, discarding the local
        /// decrements.
        /// </summary>
        public void resetNum()
        {
            this.goodsNum = Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint) this.sysItemVo.id);
            this.lab_num.text = this.goodsNum.ToString();
            this.btn_use.enabled = this.goodsNum != 0;
        }

        /// <summary>
        /// vo must be set before any press, since OnUseBtnPress reads vo.pvo.lvl.
        /// </summary>
        public void setInfo(uint goodsID, TianGongItemVO vo)
        {
            this.vo = vo;
            this.sysItemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(goodsID);
            this.lab_name.text = this.sysItemVo.name;
            this.lab_effect.text = "+" + this.sysItemVo.value + LanguageManager.GetWord("TianGongGoodsView_100");
            ItemContainer container = NGUITools.AddMissingComponent<ItemContainer>(this.goodsItem).initContainer();
            container.setGoods(goodsID, 0u, true);
            container.updateGoodsSprite();
            this.goodsNum = Singleton<GoodsMode>.Instance.getGoodsCountInBag(goodsID);
            this.lab_num.text = this.goodsNum.ToString();
            this.btn_use.enabled = this.goodsNum != 0;
        }

        public void update()
        {
            if (this.btnPressState)
            {
                if (this.goodsNum <= 0)
                {
                    return;
                }
                float realtimeSinceStartup = Time.realtimeSinceStartup;
                float pressDuration = realtimeSinceStartup - this.pressTime;
                // A hold tick fires only after delayTime has passed and at most once per 0.1 s,
                // measured from lastTime.
                if ((pressDuration > this.delayTime) && ((realtimeSinceStartup - this.lastTime) > 0.1))
                {
                    this.lastTime = realtimeSinceStartup;
                    // The batch grows with hold time: 0.6 s gives (int)(0.3+1)=1, 2.0 s gives 2,
                    // and 4.1 s gives 3.
                    this.useGoodsNumSpeed = (int) ((pressDuration * 0.5) + 1.0);
                    this.currProessUseNum = this.useGoodsNumSpeed;
                    // If the batch would reach or exceed what is left, only the remainder is
                    // granted and the hold ends. The total is then reported by the branch below on
                    // a later update call.
                    if (this.goodsNum <= this.currProessUseNum)
                    {
                        this.currProessUseNum = this.goodsNum;
                        this.btnPressState = false;
                        Debug.Log("可以全用完 useGoodsHandler:" + this.useNum);
                        this.useGoodsProessHandler(this, this.currProessUseNum);
                    }
                    else
                    {
                        Debug.Log("useGoodsProessHandler:" + this.currProessUseNum);
                        this.useGoodsProessHandler(this, this.currProessUseNum);
                    }
                }
            }
            else if (this.useNum > 0)
            {
                // Once the press has ended, whether by release, by running out or by the owner
                // clearing btnPressState, any unreported total is sent once and cleared.
                this.useGoodsHandler(this, this.useNum);
                this.useNum = 0;
            }
        }

        public void updateNum()
        {
            // Called by the grant handler after exp is applied. It moves the pending batch into
            // the reported total and out of the bag count, and clamps the count at zero.
            this.useNum += this.currProessUseNum;
            this.goodsNum -= this.currProessUseNum;
            Debug.Log("currProessUseNum:" + this.currProessUseNum + " useNum" + this.useNum + " goodsNum:" + this.goodsNum);
            this.currProessUseNum = 0;
            if (this.goodsNum < 0)
            {
                this.goodsNum = 0;
            }
            this.lab_num.text = this.goodsNum.ToString();
        }
    }
}
