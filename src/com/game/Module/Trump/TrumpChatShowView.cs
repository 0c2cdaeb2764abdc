/*
 * Shows one trump taken from TrumpMode.P_Trump in one of two panels. Opening the view reads the
 * raw data, the built TrumpVo and the config row. Config rows with control set get the lingbao
 * panel and an asynchronously loaded, spinnable 3D model. All others get the fabao panel with an
 * icon and quality border. Both cases then fill five embed-item slots and four skill slots. A
 * bottom button toggles a property panel whose text is rebuilt each time it is shown. Destroy
 * disposes the model.
 */
using Assets.Scripts.com.game.consts;
using com.game;
using com.game.data;
using com.game.manager;
using com.game.Public.Confirm;
using com.game.Public.Message;
using com.game.Public.UICommon;
using com.game.module.test;
using com.game.vo;
using com.net;
using com.net.interfaces;
using com.u3d.bases.display.character;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using Com.Game.Utils;
using Proto;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    public class TrumpChatShowView : BaseView<TrumpChatShowView>
    {
        private UILabel trumpName;
        private UILabel trumpLvl;
        private UILabel trumpFighting;

        private UILabel lingbaoName;
        private UILabel lingbaoLvl;
        private UILabel lingbaoDesc;
        private UILabel lingbaoFighting;

        private UISprite trumpIcon;
        private UISprite lingbaoIcon;

        private UISprite itemIcon;
        private UISprite itemPzk;

        private GameObject property;
        private GameObject modelContainer;

        private SpinWithMouse spin;

        /// <summary>
        /// Raw protocol data, the TrumpVo built from it, and the config row found by its trumpId.
        /// GetPTrump sets all three, and every display method reads them.
        /// </summary>
        private PCustomDataType.PTrump trump;
        private TrumpVo trumpModelVo;
        private SysTrumpVo trumpVo;

        protected override void Init()
        {

            trumpLvl = FindInChild<UILabel>("fabao/centre/lvl/lvl_txt");
            trumpFighting = FindInChild<UILabel>("fabao/centre/fighting/fighting_txt");

            trumpIcon = FindInChild<UISprite>("fabao/top/icon");
            trumpName = FindInChild<UILabel>("fabao/top/name");

            itemIcon = FindInChild<UISprite>("fabao/head/icon");
            itemPzk = FindInChild<UISprite>("fabao/head/pzk");

            lingbaoIcon = FindInChild<UISprite>("lingbao/top/icon");
            lingbaoName = FindInChild<UILabel>("lingbao/top/name");
            lingbaoDesc = FindInChild<UILabel>("lingbao/top/desc");

            lingbaoLvl = FindInChild<UILabel>("lingbao/centre/lvl/lvl_txt");
            lingbaoFighting = FindInChild<UILabel>("lingbao/centre/fighting/fighting_txt");

            property = FindChild("property");
            // The property panel starts hidden to match PisShow starting false, so the first
            // toggle opens it.
            property.SetActive(false);


            spin = FindInChild<SpinWithMouse>("lingbao/show/modelbg");
            modelContainer = FindChild("lingbao/show/modelContianer");

            // The two root panels, declared below. ShowTrumpAndLingbao activates exactly one of
            // them per opening.
            lingbao = FindChild("lingbao");
            fabao = FindChild("fabao");


            FindInChild<Button>("fabao/btn_close").onClick = (obj) =>
            {
                CloseView();
            };
            FindInChild<Button>("lingbao/btn_close").onClick = (obj) =>
            {
                CloseView();
            };

            FindInChild<Button>("bottom/btn_show").onClick = ShowProperty;


            var tipsskill = FindChild("tipstalent");
            // The shared tips view is bound to this view's tipstalent child and placed on the
            // TopUI layer. The skill-press handlers rely on this binding.
            TrumpSkillTips.Instance.init(tipsskill);
            NGUITools.SetLayer(tipsskill, LayerMask.NameToLayer("TopUI"));
        }
        GameObject lingbao, fabao;
        /// <summary>
        /// GetPTrump has to run first because the other three methods read the fields it sets.
        /// Reopening the view repeats the whole sequence with the current P_Trump.
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            GetPTrump();
            ShowTrumpAndLingbao();
            showEquip();
            showPetSkill();
        }
        public void GetPTrump()
        {
            trump = Singleton<TrumpMode>.Instance.P_Trump;
            trumpModelVo = TrumpLogic.CreateTrumpVo(trump);
            trumpVo = BaseDataMgr.instance.GetDataById<SysTrumpVo>(trump.trumpId);
        }
        private void ShowTrumpAndLingbao()
        {
            // The config's control flag decides which panel is used. Only the lingbao branch loads
            // a 3D model. The fabao branch shows a static icon instead.
            if (trumpVo.control)
            {
                lingbao.SetActive(true);
                fabao.SetActive(false);
                ShowLingbao();
                loadTrumpModel(trumpModelVo);

            }
            else
            {
                lingbao.SetActive(false);
                fabao.SetActive(true);
                ShowTrumpMsg();

            }

        }
        private void ShowTrumpMsg()
        {
            trumpLvl.text = trump.level.ToString();
            trumpFighting.text = trump.fightPoint.ToString();
            trumpIcon.spriteName = UIUtils.GetFiveImageName(trumpVo.title);
            trumpName.text = TrumpLogic.GetGradeDes(trumpModelVo.pTrump.quality, trumpVo.name);
            // The config's numeric icon id is used as the sprite name in the CommonIcon atlas.
            CheckItemIcon(itemIcon, trumpVo.icon.ToString());
            itemPzk.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
            itemPzk.spriteName = TrumpLogic.GetTrumpColorBorder(trumpModelVo.pTrump.quality);
            // The stars are children named 1 to 7. For example, star 3 shows 1 to 3 and hides 4 to
            // 7, and star 0 hides all seven.
            for (int i = 1; i <= 7; i++)
            {
                FindChild("fabao/top/stars/" + i).SetActive(i <= trump.star);
            }

        }

        /// <summary>
        /// The atlas is assigned even when it is null. If the atlas is missing or lacks the
        /// requested sprite, the sprite name falls back to "100000".
        /// </summary>
        private void CheckItemIcon(UISprite itemSprite, string urlName)
        {
            UIAtlas itemAltas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            itemSprite.atlas = itemAltas;
            if (itemAltas == null || itemAltas.GetSprite(urlName) == null)
            {
                urlName = "100000";
            }

            itemSprite.spriteName = urlName;
        }
        private void ShowLingbao()
        {

            lingbaoLvl.text = trump.level.ToString();
            lingbaoFighting.text = trump.fightPoint.ToString();
            lingbaoIcon.spriteName = UIUtils.GetFiveImageName(trumpVo.title);
            lingbaoName.text = TrumpLogic.GetGradeDes(trumpModelVo.pTrump.quality, trumpVo.name);
            // Only the lingbao panel has a description label, filled from the config's type_desc.
            lingbaoDesc.text = trumpVo.type_desc;
            for (int i = 1; i <= 7; i++)
            {
                FindChild("lingbao/top/stars/" + i).SetActive(i <= trump.star);
            }

        }
        bool PisShow = false;
        /// <summary>
        /// A click while the panel is open only hides it and returns. A click while it is closed
        /// rebuilds both texts from the current data before showing it.
        /// </summary>
        private void ShowProperty(GameObject obj)
        {
            if (PisShow)
            {
                property.SetActive(false);
                PisShow = false;
                return;
            }

            NGUITools.FindInChild<UILabel>(property.gameObject, "content/slide1/txt1").text = trumpVo.desc;
            string s = string.Empty;
            foreach (var e in trumpModelVo.propertyDic)
            {
                // Only attributes with a positive value are listed, one per line as name：value,
                // each line ending in a newline. For example, two positive entries give two lines,
                // and none gives an empty label.
                if (e.Value > 0)
                {
                    s += VoUtils.GetRoleAttr((int)e.Key) + "：" + e.Value;
                    s += "\n";
                }

            }
            NGUITools.FindInChild<UILabel>(property.gameObject, "content/slide2/txt2").text = s;
            property.SetActive(true);
            PisShow = true;

        }
        private void showEquip()
        {
            // Five slots indexed by embed key minus one, so key 1 fills slot 0, which is shown in
            // child "1". Entries with val 0 leave their slot at 0 (empty). If a key repeats, the
            // later entry wins.
            uint[] items = new uint[5];
            for (int i = 0; i < trump.embedItems.Count; i++)
            {
                if (trump.embedItems[i].val > 0)
                {
                    items[trump.embedItems[i].key - 1] = trump.embedItems[i].val;
                }
            }
            for (int i = 0; i < items.Length; i++)
            {
                var go = FindChild("bottom/zhuanbei/" + (i + 1));
                var container = go.AddMissingComponent<ItemContainer>().initContainer();
                UILabel txt = NGUITools.FindInChild<UILabel>(go, "Label");
                // A filled slot shows its goods and hides the placeholder label. An empty slot is
                // cleared and shows the label.
                if (items[i] > 0)
                {
                    container.setGoods(items[i], 0, true);
                    container.updateGoodsSprite();
                    NGUITools.SetActive(txt, false);
                }
                else
                {
                    container.Clear();
                    NGUITools.SetActive(txt, true);
                }

            }
        }
        private void showPetSkill()
        {
            var liSkillItems = new List<GameObject>();
            // The skill children are named "1" to "4", and onPetSkillPress parses these names.
            // Each opening reassigns the press handlers. The lambdas read the trumpModelVo field
            // when the press happens.
            for (int i = 1; i <= 4; i++)
            {
                liSkillItems.Add(FindChild("bottom/jineng/" + i));
                FindInChild<Button>("bottom/jineng/" + i).onPress = (go, value) =>
                {
                    onPetSkillPress(go, value, trumpModelVo);
                };
            }

            var more = trumpModelVo.normalSkillList;
            for (int i = 0; i < liSkillItems.Count; i++)
            {

                var skillIcon = NGUITools.FindInChild<UISprite>(liSkillItems[i], "icon");
                skillIcon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                UILabel label = NGUITools.FindInChild<UILabel>(liSkillItems[i], "Label");
                // Slot 0 always shows the talent skill. Slots 1 to 3 map to normalSkillList[0] to
                // [2] and show an icon only when that entry exists and isOpen. For example, with
                // two normal skills, slot 3 gets a blank sprite and its label.
                if (i == 0)
                {
                    SysSkillBaseVo v = BaseDataMgr.instance.GetSysSkillBaseVo(trumpModelVo.talentSkill);
                    skillIcon.spriteName = v.icon.ToString();
                    NGUITools.SetActive(label, false);

                }
                else
                {
                    if (i <= more.Count && more[i - 1].isOpen)
                    {
                        skillIcon.spriteName = more[i - 1].skillInfo.icon.ToString();
                        NGUITools.SetActive(label, false);


                    }
                    else
                    {
                        skillIcon.spriteName = string.Empty;
                        NGUITools.SetActive(label, true);
                    }
                }

            }


        }
        private void onPetSkillPress(GameObject go, bool value, TrumpVo trumpModelVo)
        {
            if (value)
            {
                // The name minus one gives 0 to 3, the same indices showPetSkill uses. For
                // example, child "3" gives id 2, which shows normalSkillList[1] at x = -60 + 2*45
                // = 30.
                int id = int.Parse(go.name) - 1;

                if (id >= 1)
                {
                    // Closed or missing normal skills show no tips, matching the empty slots drawn
                    // in showPetSkill.
                    if (id <= trumpModelVo.normalSkillList.Count && trumpModelVo.normalSkillList[id - 1].isOpen)
                    {
                        TrumpSkillTips.Instance.ShowNormalSkillTips(trumpModelVo.normalSkillList[id - 1], -60 + id * 45, -100);

                    }

                }
                else
                {
                    // Only id 0 reaches this branch, so the talent tips sit at x = -60.
                    TrumpSkillTips.Instance.ShowTalentSkillTips(trumpModelVo, -60 + id * 55, -100);
                }



            }
            else
            {
                // Releasing any skill slot closes the tips opened by its press.
                TrumpSkillTips.Instance.CloseView();
            }
        }
        #region 法宝模型
        PetDisplay petDisplay;
        private void loadTrumpModel(TrumpVo trumpModelVo)
        {
            // Any previous model is disposed before a new one is requested. The new model arrives
            // later through ModelLoadCallBack.
            if (petDisplay != null)
            {
                petDisplay.Dispose();
                petDisplay = null;
            }
            trumpModelVo.ModelLoadCallBack = onTrumpModelLoadBack;
            PetDisplay.CreatePet(trumpModelVo);
        }
        private void onTrumpModelLoadBack(com.u3d.bases.display.BaseDisplay go)
        {
            // Only the first load callback after petDisplay is cleared is adopted and positioned.
            // Any later callback is ignored.
            if (petDisplay == null)
            {
                petDisplay = (PetDisplay)go;
                setModel();
            }

        }
        private void setModel()
        {
            // The spin control rotates the first child of the model root, not the root itself.
            spin.target = petDisplay.GoBase.transform.GetChild(0);
            spin.speed = 3;

            TrumpVo trumpModelVo = (TrumpVo)petDisplay.GetVo();
            // The uniform scale is the config model_radio times TrumpView.ModelDisplayScale for
            // this trumpId. For example, a radio of 1.2 and a scale of 0.5 give 0.6 on every axis.
            float scale = TrumpView.ModelDisplayScale(trumpModelVo.trumpId);
            // The model is parented to the container and reset to its origin. It is then yawed to
            // the config show_angle.
            petDisplay.GoBase.transform.parent = modelContainer.transform;
            petDisplay.GoBase.transform.localPosition = Vector3.zero;
            petDisplay.GoBase.transform.localRotation = Quaternion.Euler(petDisplay.GoBase.transform.localRotation.x, trumpModelVo.SysTrump.show_angle, petDisplay.GoBase.transform.localRotation.z);
            petDisplay.GoBase.transform.localScale = new Vector3(trumpModelVo.SysTrump.model_radio * scale, trumpModelVo.SysTrump.model_radio * scale, trumpModelVo.SysTrump.model_radio * scale);
            // The model is moved to the Mode layer and its BoxCollider is disabled.
            NGUITools.SetLayer(petDisplay.GoBase, LayerMask.NameToLayer("Mode"));
            petDisplay.BoxCollider.enabled = false;

        }
        #endregion
        /// <summary>
        /// Closing disposes the loaded model so it does not outlive the view.
        /// </summary>
        public override void Destroy()
        {
            if (petDisplay != null)
            {
                petDisplay.Dispose();
                petDisplay = null;
            }
        }
        public override string url
        {
            get
            {
                return "UI/Trump/TrumpChatTipsview.assetbundle";
            }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public override bool isDestroy
        {
            get{
                return true;
            }
        }
    }
}
