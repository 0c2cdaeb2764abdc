/*
 * Shows the popup after a wing upgrade reaches a multiple of ten, comparing the wing before and
 * after by name in quality colour, item icon and level. WingControl.request4 calls setViweData
 * before the upgrade request goes out, storing the old level and the first owned wing's id.
 * Fun_51_4 then opens the view, and HandleAfterOpenView reads the new wing and level from
 * WingMode. A background particle effect is loaded at init, and clicking the mask closes the
 * popup.
 */
using System;
using UnityEngine;
using com.game.consts;
using com.game.module.effect;
using com.game.utils;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.sound;

namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    class WingUpAlert : BaseView<WingUpAlert>
    {

        private UISprite bg;
        private UIWidgetContainer mask;
        private UILabel txtName1;
        private UILabel txtName2;

        private int oldLv;
        private uint oldWingId;

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        public override bool isShowTween
        {
            get { return true; }
        }

        protected override void Init()
        {
            bg = this.FindInChild<UISprite>("info/background");
            mask = this.FindInChild<UIWidgetContainer>("mask");
            mask.onClick = go=>{

                CloseView();
            };
            // The effect is loaded through a callback, and BgEffectCreatedCallback attaches it to
            // this view when it arrives.
            AssetManager.Instance.LoadAsset<GameObject>(UrlUtils.GetUIEffectUrl("30017"), BgEffectCreatedCallback, null, true, true);
            txtName1 = NGUITools.FindInChild<UILabel>(gameObject, "info/name/label1");
            txtName2 = NGUITools.FindInChild<UILabel>(gameObject, "info/name/label2");
        }


        private void BgEffectCreatedCallback(GameObject obj)
        {
            // The view can be gone before the load finishes. In that case the effect is not
            // attached.
            if (gameObject == null)
            {
                return;
            }
            GameObject newObt = NGUITools.AddChild(gameObject, obj);
            CommonEffectControler.DoGameObject(newObt, UrlUtils.GetUIEffectUrl("30017"));
            newObt.transform.localPosition = new Vector3(-12.5f, 200);
            ParticleSystem[] prts = newObt.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem prt in prts)
            {
                // Enlarges each particle system by 20%, so a start size of 2 becomes 2.4. The
                // effect is then moved to the TopUI layer.
                prt.startSize *= 1.2f;
                prt.startSpeed *= 1.2f;
            }
            NGUITools.SetLayer(newObt, LayerMask.NameToLayer("TopUI"));

        }



        public void setViweData(int lv)
        {
            oldLv = lv;
            // The first growList entry is taken as the wing being upgraded. Indexing [0] throws if
            // the list is empty.
            oldWingId = Singleton<WingMode>.Instance.wingInfo.growList[0].key;
        }


        public override void OpenView()
        {
            base.OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            SoundMgr.Instance.PlayUIAudio("3017", 0f);
            NGUITools.SetLayer(mask.gameObject, LayerMask.NameToLayer("Viewport"));

            // Read again after the reply, so the right-hand side shows the wing now in that first
            // slot.
            uint newWingId = Singleton<WingMode>.Instance.wingInfo.growList[0].key;


            SysEquipVo oldVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(oldWingId);
            SysEquipVo newVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(newWingId);

            Proto.WingInfoMsg_51_2 info = Singleton<WingMode>.Instance.wingInfo;

            // The config colour is offset by one from the style table index, so colour 1 selects
            // the first style.
            txtName1.color = GoodsConst.QUALITY_COLOR_STYLE[oldVo.color - 1];
            txtName2.color = GoodsConst.QUALITY_COLOR_STYLE[newVo.color - 1];
            txtName1.text = ColorUtils.GetEquipColor(oldVo.color, oldVo.name);
            txtName2.text = ColorUtils.GetEquipColor(newVo.color, newVo.name);


            ItemContainer item1 = NGUITools.FindChild(gameObject, "info/1").AddMissingComponent<ItemContainer>().initContainer();
            item1.setTipsActive(false);
            item1.setGoods((uint)oldVo.id,0);
            item1.updateGoodsSprite();
            item1.setItemCount(0, false);

            ItemContainer item2 = NGUITools.FindChild(gameObject, "info/2").AddMissingComponent<ItemContainer>().initContainer();
            item2.setTipsActive(false);
            item2.setGoods((uint)newVo.id, 0);
            item2.updateGoodsSprite();
            item2.setItemCount(0, false);


            // The left label formats the saved old level with the localised text. The right label
            // shows the level WingMode holds now.
            NGUITools.FindInChild<UILabel>(gameObject, "info/lv/label1").text = String.Format(LanguageManager.GetWord("WingUpAlert_100"), oldLv);

            NGUITools.FindInChild<UILabel>(gameObject, "info/lv/label2").text = info.level.ToString();

            //只是为了触发动画用
            gameObject.SetActive(false);
            gameObject.SetActive(true);

        }




        public override void CloseView()
        {
            base.CloseView();
 
        }


    }




}
