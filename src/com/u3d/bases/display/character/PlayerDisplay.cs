/*
 * Builds a player character in the scene and the pet that follows it. AddScript attaches a
 * PlayerControler and its skill, move, attack, be-attacked, death and AI components, and links
 * each one back to the controller. DoTrumpGameObjects replaces the follower pet using the
 * PlayerVo's active trump. When the pet model has loaded, PetLoadCallBack scales it, adds its
 * name, speech and health HUD items, hides it if other players are hidden, and raises the summon
 * notification. The title methods stack title sprites above the head, BloodSucking heals the
 * player from damage dealt, and Dispose removes the pet and title objects before the base
 * teardown.
 */
using com.game;
using com.game.consts;
using com.game.data;
using com.game.Public.Hud;
using com.game.manager;
using com.game.module.effect;
using com.game.module.hud;
using com.game.module.map;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using com.u3d.bases.controller;
using com.u3d.bases.display.controler;
using Com.Game.Module.SystemSetting;
using Com.Game.Module.TeamCopy;
using Com.Game.Module.Trump;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.u3d.bases.display.character
{
    public class PlayerDisplay : ActionDisplay
    {
        /// <summary>
        /// The pet currently shown for this player. DoTrumpGameObjects replaces it and Dispose
        /// destroys it, so each player has at most one pet at a time.
        /// </summary>
        public PetDisplay PetDisplay;
        /// <summary>
        /// Root object for head titles, set through GoTitle. Dispose destroys it only when it has
        /// been assigned.
        /// </summary>
        private GameObject _titleGameObj;

        protected override string SortingLayer
        {
            get
            {
                return "Player";
            }
        }

        /// <summary>
        /// 设置助战次元灵
        /// </summary>
        public void DoTrumpGameObjects()
        {
            // Returns if AddScript has not yet attached a controller.
            if (Controller == null)
                return;

            SysMapVo map = BaseDataMgr.instance.GetMapVo(MeVo.instance.mapId);
            TrumpVo tVo = GetMeVoByType<PlayerVo>().ActiveTrump;

            // On a PVP map, another player's trump that is not marked as real data returns here
            // before the old pet is disposed, so the existing pet is kept.
            if ((this != AppMap.Instance.me) && AppMap.Instance.mapParser.IsPVPMap)  //竞技场只需要显示我自己宠物
            {
                if (tVo != null && !tVo.isRealData)
                    return;
            }

            if (PetDisplay != null)
                PetDisplay.Dispose();
            if (tVo != null)
            {
                // The pet spawns one unit lower on x and one unit higher on z than its owner.
                // tVo.Y holds world z. For example, an owner at (10, 0, 5) gives X = 9 and Y = 6.
                Vector3 vec = GoBase.transform.position;
                tVo.X = vec.x - 1;
                tVo.Y = vec.z + 1;
                // The HUD setup, scaling and summon notification run later, in this callback, once
                // the model has loaded. When there is no trump, the notification is sent at once
                // instead.
                tVo.ModelLoadCallBack = PetLoadCallBack;
                PetDisplay = AppMap.Instance.CreatePet(tVo);
            }
            else
            {
                PetDisplay = null;
                NotifyPetSummon();
            }
        }
        public void NotifyPetSummon()
        {
            // Only the local player's own display raises DataMyPetSummon, so MeVo listeners hear
            // only about the local player's pet appearing or going away.
            if (Vo == MeVo.instance)
                MeVo.instance.DataUpdate(MeVo.DataMyPetSummon);
        }

        private void PetLoadCallBack(BaseDisplay temp)
        {

            // The cast assumes the loaded display was created from a TrumpVo. A different VO type
            // would throw here.
            TrumpVo tTrump = (TrumpVo)temp.GetVo();
            // model_radio is a percentage applied to all three axes. For example, 150 gives a
            // scale of 1.5.
            float scale = tTrump.SysTrump.model_radio / 100f;
            temp.GoBase.transform.localScale = new Vector3(scale, scale, scale);
            temp.GoBase.transform.rotation = GoBase.transform.rotation;
            PetDisplay pet = temp as PetDisplay;
            BoxCollider box = pet.BoxCollider;

            if (AppMap.Instance.mapParser.NeedSyn)
            {
                GameObject iNameRoot = NGUITools.AddChild(temp.Controller.gameObject);
                // Top of the box collider: (center.y + size.y / 2) times the model's y scale. For
                // example, center 1, size 2 and scale 1.5 give 3, so the name root sits at 3.2.
                float NameTopEdge = (box.center.y + box.size.y * 0.5f) * temp.GoCloth.transform.localScale.y;
                iNameRoot.name = "name";
                Transform iNameRootTrans = iNameRoot.transform;
                iNameRootTrans.localPosition = new Vector3(0f, NameTopEdge + 0.2f, 0f);
                // NGUI colour markup builds two lines. The first is the grade-coloured trump name.
                // The second is the owner's name in sub tags, green for the local player's pet and
                // white for others.
                string color = TrumpLogic.GetGradeDes(tTrump.pTrump.quality, tTrump.SysTrump.name) + "\n";
                string masterName = "[sub][" + tTrump.MasterVo.Name + "][/sub]";
                if (tTrump.MasterVo.Id == MeVo.instance.Id)
                    masterName = string.Format("[03cc04]{0}[-]", masterName);
                else
                    masterName = string.Format("[FFFFFF]{0}[-]", masterName);

                // The label is stored as GoName so the hiding step below can also deactivate it.
                GameObject iNameLabel = HudView.Instance.AddItem(color + masterName, iNameRootTrans, HudView.Type.Pet, 18);
                GameObject container = HudView.Instance.AddHeadInfo(iNameRootTrans);
                temp.Controller.GoName = iNameLabel;
            }

            //是否隐藏其他玩家
            if (AppMap.Instance.me != this && (Singleton<SystemSettingMode>.Instance.HidePlayerInMap && !GetMeVoByType<PlayerVo>().isMachine))
            {
                // Applies only to other players' pets, only when the hide setting is on, and only
                // when the owner is not a machine. In a city map the whole pet and its name are
                // deactivated. Elsewhere only the model is hidden and the root stays active.
                if (MapControl.isCityMap)
                {
                    temp.GoBase.SetActive(false);
                    if (temp.Controller.GoName != null)   //隐藏名字
                        temp.Controller.GoName.SetActive(false);
                }
                else
                {
                    temp.GoCloth.SetActive(false);
                }
            }

            // A second anchor for the speech bubble and health bar, placed 0.3 above the collider
            // top, which is 0.1 higher than the name root.
            GameObject pivot = NGUITools.AddChild(pet.Controller.gameObject);
            float heightEdge = (box.center.y + box.size.y * 0.5f) * pet.GoCloth.transform.localScale.y;

            pivot.transform.localPosition = new Vector3(0f, heightEdge + 0.3f, 0f);
            pivot.name = "pivot";


            // Speech and health HUD items are added only when the pet's controller is an
            // ActionControler.
            if (pet.Controller as ActionControler != null)
            {
                GameObject goMsg = HudView.Instance.AddItem("msg", pivot.transform, HudView.Type.Pet, 18);
                (pet.Controller as ActionControler).GoBossMsg = goMsg;
                pet.InitSpeakView(goMsg);

                // Health bars are added only outside city maps and only for pets of other
                // players.
                if (AppMap.Instance.mapParser.MapVo.type != (int)MapType.MAP_CITY && tTrump.MasterVo.Id != MeVo.instance.Id)
                {
                    GameObject goHealth = HudView.Instance.AddItem("health", pivot.transform, HudView.Type.Pet, 18);
                    pet.InitHealthView(goHealth);
                    (pet.Controller as ActionControler).GoHealth = goHealth;
                }
            }
            // Only for the local player: plays the follow effect at the pet's position. If the
            // pet's HP is at or below zero, it is refilled to Hp and the new value is sent through
            // TrumpControl.
            if (this is MeDisplay)   //播放跟随主角特效
            {
                EffectMgr.Instance.CreateMainEffect("999", temp.Controller.transform.position, true);
                if (tTrump.CurHp <= 0)
                {
                    tTrump.CurHp = tTrump.Hp;
                    Singleton<TrumpControl>.Instance.SendHpChange(tTrump.CurHp);
                }
            }

            // Sent after loading, so listeners see the new pet already assigned.
            NotifyPetSummon();
        }

        public void ReloadTrumpGoName()
        {
            if (AppMap.Instance.mapParser.MapVo.type == (int)MapType.MAP_CITY)
            {

            }
        }

        protected override void AddScript(GameObject go)
        {
            // Returns if a PlayerControler is already present, so components are never added
            // twice. The controller is created first because every sub-controller below needs a
            // reference to it.
            if (go.GetComponent<PlayerControler>() != null)
                return;
            Controller = go.AddComponent<PlayerControler>();
            Controller.Me = this;
            Controller.SkillController = go.AddComponent<SkillController>();
            Controller.SkillController.MeController = Controller as PlayerControler;
            // Init runs only after MeController is set.
            Controller.SkillController.Init();

            PlayerMoveController moveController = go.AddComponent<PlayerMoveController>();
            Controller.MoveController = moveController;

            PlayerAttackController attackController = go.AddComponent<PlayerAttackController>();
            attackController.MeController = Controller as ActionControler;
            Controller.AttackController = attackController;
            // Reuses an existing ActionEventController on the model or adds one, then gives it the
            // skill controller.
            Controller.ActionEventController = GoCloth.GetComponent<ActionEventController>() ?? GoCloth.AddComponent<ActionEventController>();
            Controller.ActionEventController.SkillController = Controller.SkillController;
            // Left null here. Relive dereferences ACTControler, so it must be assigned before
            // Relive is called.
            Controller.ACTControler = null;

            PlayerBeAttackedController beAttackedController = go.AddComponent<PlayerBeAttackedController>();
            beAttackedController.meController = Controller as ActionControler;
            Controller.BeAttackedController = beAttackedController;

            PlayerDeathController deathController = go.AddComponent<PlayerDeathController>();
            deathController.MeController = Controller as ActionControler;
            Controller.DeathController = deathController;

            JianShiAiController aiController = go.AddComponent<JianShiAiController>();
            aiController.MeController = Controller as ActionControler;
            Controller.AiController = aiController;

            // BloodSucking reads this collider to place its heal popup.
            this.BoxCollider = GoCloth.GetComponent<BoxCollider>();

            SetStandClothGoPosition();

            GetMeVoByType<PlayerVo>().Controller = Controller as ActionControler;

            // The data handler is subscribed only if the map is a team copy at the moment
            // AddScript runs.
            if (Singleton<TeamCopyMode>.Instance.IsTeamCopyMap())
            {
                PlayerVo vo = Vo as PlayerVo;
                vo.DataUpdatedHandler += MyDataUpdate;

            }
        }

        public BaseRoleVo GetVo()
        {
            return Vo as BaseRoleVo;
        }

        /// <summary>
        /// Returns the character to standing, starts a period of invincibility and shows the foot
        /// shadow again.
        /// </summary>
        public void Relive()
        {
            Controller.ACTControler.SetState(ActionState.STAND);
            ShowInvincibleEffect();
            ShowFootShadow(true);
        }

        public void Death()
        {
            if (Controller == null)
                return;
            Controller.DoDeath();
        }

        public void ShowInvincibleEffect()
        {
            BaseRoleVo vo = GetVo();
            // The unbeatable flag stays set until the effect's callback clears it on the VO that
            // GetVo returns at that time.
            vo.IsUnbeatable = true;
            EffectMgr.Instance.CreateMainFollowEffect("1000", GoCloth, Vector3.zero, false, delegate()
            {
                GetVo().IsUnbeatable = false;
            });
        }

        public override void Dispose()
        {
            // The pet's root object is destroyed explicitly, then the pet is disposed. The
            // reference is cleared so a repeated Dispose skips this block.
            if (PetDisplay != null)
            {
                UnityEngine.Object.Destroy(PetDisplay.GoBase);
                PetDisplay.Dispose();
                PetDisplay = null;
            }

            if (_titleGameObj != null)
            {
                UnityEngine.Object.Destroy(_titleGameObj);
            }
            base.Dispose();
        }

        public GameObject GoTitle
        {
            get
            {
                return _titleGameObj;
            }
            set
            {
                _titleGameObj = value;
            }
        }

        public void SetTitleId(List<uint> titleList)
        {
            if (GoTitle == null)
            {
                return;
            }

            // Titles are shown only in city maps and only when a list is given. Otherwise the
            // whole title root is hidden.
            if (titleList == null || !MapControl.isCityMap)
            {
                GoTitle.SetActive(false);
                return;
            }

            // All widgets, including inactive ones, are disabled first. SetTitleInfo then
            // re-enables only the slots it fills, so slots left over from a longer earlier list
            // stay hidden.
            UIWidget[] widgets = GoTitle.GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget item in widgets)
            {
                item.enabled = false;
            }
            // Titles stack upward, each one centred on its own height. For example, heights 40
            // then 30 place the first at y = 20 + 10 = 30, the next base at 50, the second at 50 +
            // 15 = 65, and the next base at 80. A title that returns no sprite adds no height.
            Vector3 lastVec = Vector3.zero;
            
            for (int i = 0; i < titleList.Count; i++)
            {
                UISprite sprite = SetTitleInfo(GoTitle, (uint)titleList[i], i);

                if (sprite == null)
                {
                    continue;
                }

                if (i == 0)
                {
                    lastVec.y = sprite.height * 0.5f + 10;
                }
                else
                {
                    lastVec.y += sprite.height * 0.5f;
                }
                sprite.transform.parent.localPosition = lastVec;
                lastVec = sprite.transform.parent.localPosition;
                lastVec.y += sprite.height * 0.5f;
            }
        }

        /// <summary>
        /// Fills the child slot named by the index, which must contain "image" and "name" children.
        /// A title id with no record or a zero res_id deactivates the whole root object. A later
        /// valid title activates it again.
        /// </summary>
        public static UISprite SetTitleInfo(GameObject go, uint titleId, int index = 0)
        {
            SysTitleVo sTitleVo = BaseDataMgr.instance.GetDataById<SysTitleVo>(titleId);
            if (sTitleVo != null && sTitleVo.res_id != 0)
            {
                go.SetActive(true);

                NGUITools.FindChild(go, index.ToString()).SetActive(true);

                UISprite spriteIcon = NGUITools.FindInChild<UISprite>(go, index + "/image");
                spriteIcon.enabled = true;
                spriteIcon.spriteName = sTitleVo.res_id.ToString();
                // MakePixelPerfect sizes the sprite from its atlas entry, which gives SetTitleId
                // the height it uses for stacking.
                spriteIcon.MakePixelPerfect();
                UILabel label = NGUITools.FindInChild<UILabel>(go, index + "/name");
                label.enabled = true;
                label.text = sTitleVo.name.ToString();
                // border_color must parse to at least three ints. Each is divided by 256, so 255
                // becomes about 0.996. Alpha is fixed at 255/256.
                int[] arrColor = StringUtils.GetArrayStringToInt(sTitleVo.border_color);
                label.color = new Color(arrColor[0] / 256f, arrColor[1] / 256f, arrColor[2] / 256f, 255f / 256f);
                return spriteIcon;
            }
            go.SetActive(false);
            return null;
        }
        /// <summary>
        /// 吸血
        /// </summary>
        /// <param name="cutHp"></param>
        /// <returns></returns>
        public uint BloodSucking(uint cutHp)
        {
            // Only weapon special 34 with arguments triggers this. arr[0] is the chance in
            // ten-thousandths, arr[1] the share of damage in ten-thousandths, and arr[2] the cap.
            // For example, {2500, 1000, 50} with cutHp 800 has a 25% chance, computes 80, and caps
            // it to 50.
            if (Vo.WeaponSpcID == 34 && Vo.WeaponSpcArg != null)
            {
                int[] arr = Vo.WeaponSpcArg;
                if (UnityEngine.Random.Range(0, 10000) < arr[0])
                {
                    uint subHp = (uint)(cutHp * arr[1] * 0.0001f);
                    if (subHp > 0)
                    {
                        if (subHp > arr[2])
                        {
                            subHp = (uint)arr[2];
                        }
                        PlayerVo vo = this.GetMeVoByType<PlayerVo>();
                        vo.CurHp += subHp;

                        // CurHp is clamped to Hp, but the amount returned and displayed is subHp
                        // before this clamp.
                        if (vo.CurHp > vo.Hp)
                        {
                            vo.CurHp = vo.Hp;
                        }
                        Vector3 posCloth = GoCloth.transform.position;
                        // The popup is placed above the model at its position plus the collider's
                        // height.
                        posCloth.y = BoxCollider.size.y + posCloth.y;
                        HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("PlayerDisplay_100") + subHp, ColorConst.FIGHT_SHENGMING, posCloth, 4, HeadInfoItemType.TypePetTalentHp, 2f, 36);
                        return subHp;
                    }
                }
            }
            return 0;
        }
    }
}
