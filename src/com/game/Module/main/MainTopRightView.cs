/*
 * Builds and drives the top-right button cluster of the main screen. Init finds each button by
 * hierarchy path and wires its click handler, most of which close other views and then open a
 * target view; InitButtonOpen then lays the buttons out. CalculateOpenedButton chooses the visible
 * buttons from the current main task, guide data, pay status and function mode.
 * SetButtonPositionTop places them in rows of five and SetButtonPositionRight stacks them in a
 * column. Update runs the online-reward countdown every frame and, once a second, syncs visibility
 * and red-dot sprites with the game modes. Events registered in RegisterUpdateHandler add or
 * remove buttons through modifyButtonList, which lays out that side again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.game.module.test;
using com.u3d.bases.display;
using com.game.data;
using com.game.utils;
using com.game.Public.LocalVar;
using com.game.module.Experience;
using Com.Game.Module.AutoShieldView;
using com.game.vo;
using com.game.module.Guide;
using com.game.consts;
using com.game.module.Task;
using com.game.manager;
using Assets.Scripts.com.game.module.Alchemy.Wing;
using Com.Game.Module.Friend;
using Com.Game.Module.TopList;
using Com.Game.Module.Activity;
using Com.Game.Module.LuckDraw;
using com.game.module.login;
using com.game.module.LoginAward;
using Com.Game.Module.Arena;
using Com.Game.Module.Exploration;
using Com.Game.Module.SummonBoss;
using com.game.module.GiftLuckyRoulette;
using Com.Game.Module.Boss;
using com.game.module.Mail;
using com.game.module.Mall;
using com.game.module.TurnPlate;
using Com.Game.Module.PvpDuel;
using com.game.module.InvestPlan;
using com.game.module.Quiz;
using Com.Game.Module.Copy;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using Com.Game.Module.SystemSetting;
using Com.Game.Module.TeamCopy;
using com.game.Module.Title;
using com.game.module.Store;
using com.game.module.effect;
using com.game.autoroad;
using Holoville.HOTween;

namespace com.game.module.main
{
	public class MainTopRightView : BaseView<MainTopRightView>
	{
		/// <summary>
		/// X of the first (rightmost) button in each top row; later buttons in the row step 75
		/// units left from here.
		/// </summary>
		public const float rightX = 171;
		/// <summary>
		/// Buttons per top row; SetButtonPositionTop wraps to the next row after this many buttons.
		/// </summary>
		public const byte topButtonOneLineMax = 5;
		/// <summary>
		/// Y of the lowest button in the right column; each further opened button sits 70 units
		/// higher.
		/// </summary>
		public const float bottomY = -101.5f;
		public bool isAutoRoad = false;
		private const int MaxGuideTaskId = 100020;
		private TaskModel _taskMode;
		public override ViewLayer layerType{get{return ViewLayer.NoneLayer;}}
	    public Button btn_cangbaoge;
	    public Button btnCopy;
	    public Button btnLoginReward;
	    public Button btnRank;
	    public Button btnArena;
	    public Button btnLilian;
		public Button btnChongzhi;
		public Button btnMail;
	    public Button btnFriend;
		public Button btnSign;
		public Button btnWing;
		public Button btnTitle;
		public Button btnSetting;
		public Button btnGongNeng;
		public Button btnShouChong;
		public Button btnTouZi;
		public Button btnKFHD;
		public Button btn_roulette_jchd;
		public Button btn_roulette;
		public Button btnHuoDong;
		public Button btn_act_3;
		public Button btn_act_5;
		public Button btn_act_6;
		public Button btn_act_7;
		public Button btn_act_9;
		public Button btn_act_10;
        /// <summary>
        /// Maps each experience activity type to its top-row button; filled by setExperienceActBtn
        /// from the number in each button's name.
        /// </summary>
        Dictionary<ExperienceView.ExperienceItemType, Button> experienceActBtnDic = new Dictionary<ExperienceView.ExperienceItemType, Button>();
		/// <summary>
		/// Red-dot sprites, each the "hhhd" child of a button; Update toggles them once a second
		/// from the matching mode's ShowTips flags.
		/// </summary>
		private UISprite hhhd_Sign, hhhd_Mail, hhhd_Friend, hhhd_Experience, hhhd_InvestPlan, hhhd_JCHD, hhd_cangbaoge, hhd_LoginReward, hhd_Pay, hhd_gongneng,
			hhd_Shouchong, hhhd_WingGet, hhhd_roulette_jchd, hhhd_roulette;
	    private Button _btnZaixian;
		private UILabel _labZaixian;
		private bool gnIsOpen = false;
		private UIWidgetContainer mask;
		private GameObject gnObj;						//功能菜单背景
		private GameObject gHDlistObj;
		private UIGrid gHDlistGrid;
		/// <summary>
		/// Candidate buttons for each side, in layout order. The _opened lists hold the subset
		/// CalculateOpenedButton allows, kept in the same relative order.
		/// </summary>
		List<Button> _allButtonsRight;
		List<Button> _openedButtonsRight;
		List<Button> _allButtonsTop;
		List<Button> _openedButtonsTop;
		/// <summary>
		/// Buttons gated by a guide step: button to SysGuideVo id. A button not in this map opens
		/// unconditionally, subject to the filters in openButtonAdd.
		/// </summary>
		Dictionary<Button, int> _buttonGuideRelation;
		/// <summary>
		/// Remaining online-reward seconds; -1 until the first UpdateOnlineInfo call computes it
		/// from ActivityMode.OnlineEndTime.
		/// </summary>
		private float curOnlineTime = -1;
		/// <summary>
		/// Whole second last shown on the online label, so the label is rewritten only when the
		/// integer part changes.
		/// </summary>
		private int lastSecond = -1;
		/// <summary>
		/// True when the online reward is ready to claim; Update ORs it into the login-reward red
		/// dot.
		/// </summary>
		private bool _showOnlineHit = false;
		public GameObject petWakeup;
		/// <summary>
		/// Callback and target object installed by SetGuildeGlobaHandler; the callback runs when a
		/// click lands elsewhere or when the view closes.
		/// </summary>
		private UIWidgetContainer.GuideDelegate guideDelegate = null;
		private GameObject guideObj = null;
		public bool PetFlying = false;
		/// <summary>
		/// Time of the last press or click on btnChongzhi; ChongzhiOnClick compares the current
		/// time against it.
		/// </summary>
		private float _chongZiTestTime = 0;

		//----------------------------------------------------------------------
		protected override void Init()
		{
			// All lookups use paths relative to this view's root, so renaming a node in the prefab
			// makes the lookup fail here.
			btnLoginReward = FindInChild<Button>("horizontal/btn_denglujiangli");
			btnArena = FindInChild<Button>("vertical/btn_fengyunbang");
			btnLilian = FindInChild<Button>("horizontal/btn_lilian");
			btnShouChong = FindInChild<Button>("horizontal/btn_shouchong");
			btnHuoDong = FindInChild<Button>("horizontal/btn_jchd");
			btnTouZi = FindInChild<Button>("horizontal/btn_jchd/list/btn_czhd");
			btnKFHD = FindInChild<Button>("horizontal/btn_jchd/list/btn_kfhd");
            btn_roulette_jchd = FindInChild<Button>("horizontal/btn_jchd/list/btn_roulette");
            btnSign = FindInChild<Button>("horizontal/btn_qiandao");
			btnWing = FindInChild<Button>("horizontal/btn_wing");
			btn_roulette = FindInChild<Button>("horizontal/btn_roulette");
			btn_act_3 = FindInChild<Button>("horizontal/btn_act_3");
			btn_act_5 = FindInChild<Button>("horizontal/btn_act_5");
			btn_act_6 = FindInChild<Button>("horizontal/btn_act_6");
			btn_act_7 = FindInChild<Button>("horizontal/btn_act_7");
			btn_act_9 = FindInChild<Button>("horizontal/btn_act_9");
			btn_act_10 = FindInChild<Button>("horizontal/btn_act_10");
            // Each call hides the button and registers it by the numeric part of its name.
            // updateActBtnState or an ExperienceMode event must add it back before it can be
            // shown.
            setExperienceActBtn(btn_act_3);
            setExperienceActBtn(btn_act_5);
            setExperienceActBtn(btn_act_6);
            setExperienceActBtn(btn_act_7);
            setExperienceActBtn(btn_act_9);
            setExperienceActBtn(btn_act_10);
            btnChongzhi = FindInChild<Button>("horizontal/btn_chongzhi");
			btn_cangbaoge = FindInChild<Button>("vertical/btn_zhenbaoge");
			btnGongNeng = FindInChild<Button>("vertical/btn_gongneng");
			// The pet-wakeup prompt starts hidden; CheckShowTrumpWakeup decides later whether it
			// appears.
			petWakeup = FindChild("vertical/trumpwakeup");
			petWakeup.SetActive(false);
			ItemManager.Instance.InitItem(NGUITools.FindChild(petWakeup, "item"),123,ItemType.Trump);
			NGUITools.FindInChild < UILabel >(petWakeup, "level").text = LanguageManager.GetWord("MainTopRightView_100");
			btnRank = FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_paihang");
			btnMail = FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_youjian");
			btnFriend = FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_friend");
			btnTitle = FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_title");
			btnSetting = FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_setting");
			btnFriend.SetActive(true);
			btnCopy = FindInChild<Button>("btn_fuben");

			gnObj = FindChild("vertical/btn_gongneng/function/grid");
            gHDlistObj = FindChild("horizontal/btn_jchd/list");
            gHDlistObj.SetActive(false);
            gHDlistGrid = gHDlistObj.GetComponent<UIGrid>();
			// Parks the function grid at x = 500, the same closed position FunctionMenuSwitch
			// tweens to, so the menu starts closed and gnIsOpen matches.
			Vector3 lp = gnObj.transform.localPosition;
            lp.x = 500;
            gnObj.transform.localPosition = lp;
            gnIsOpen = false;
			hhhd_Sign = NGUITools.FindInChild < UISprite >(btnSign.gameObject, "hhhd");
			hhhd_Mail = NGUITools.FindInChild < UISprite >(btnMail.gameObject, "hhhd");
			hhhd_Friend = NGUITools.FindInChild < UISprite >(btnFriend.gameObject, "hhhd");
			hhhd_Experience = NGUITools.FindInChild < UISprite >(btnLilian.gameObject, "hhhd");
			hhhd_InvestPlan = NGUITools.FindInChild < UISprite >(btnTouZi.gameObject, "hhhd");
			hhhd_JCHD = NGUITools.FindInChild < UISprite >(btnHuoDong.gameObject, "hhhd");
			hhd_cangbaoge = NGUITools.FindInChild < UISprite >(btn_cangbaoge.gameObject, "hhhd");
			hhd_LoginReward = NGUITools.FindInChild < UISprite >(btnLoginReward.gameObject, "hhhd");
			hhd_Pay = NGUITools.FindInChild < UISprite >(btnChongzhi.gameObject, "hhhd");
			hhd_gongneng = NGUITools.FindInChild < UISprite >(btnGongNeng.gameObject, "hhhd");
			hhd_Shouchong = NGUITools.FindInChild < UISprite >(btnShouChong.gameObject, "hhhd");
			hhhd_WingGet = NGUITools.FindInChild < UISprite >(btnWing.gameObject, "hhhd");
			hhhd_roulette_jchd = NGUITools.FindInChild < UISprite >(btn_roulette_jchd.gameObject, "hhhd");
			hhhd_roulette = NGUITools.FindInChild < UISprite >(btn_roulette.gameObject, "hhhd");
			_btnZaixian = FindInChild<Button>("horizontal/btn_denglujiangli/btn_zaixianjiangli");
			_labZaixian = FindInChild<UILabel>("horizontal/btn_denglujiangli/btn_zaixianjiangli/value");
			_btnZaixian.onClick = ZaiXianBtnClick;
			mask = FindInChild<UIWidgetContainer>("mask");
			mask.onClick = MaskOnClick;
			mask.SetActive(false);

            // All red dots start hidden. The first Update tick after nextShowTipsTime, which
            // starts at 0, sets their real state.
            NGUITools.SetActive(hhhd_Sign, false);
			NGUITools.SetActive(hhhd_Mail, false);
			NGUITools.SetActive(hhhd_Friend, false);
			NGUITools.SetActive(hhhd_InvestPlan, false);
			NGUITools.SetActive(hhhd_JCHD, false);
			NGUITools.SetActive(hhd_cangbaoge, false);
			NGUITools.SetActive(hhd_LoginReward, false);
			NGUITools.SetActive(hhd_Pay, false);
			NGUITools.SetActive(hhd_gongneng, false);
			NGUITools.SetActive(hhd_Shouchong, false);
			NGUITools.SetActive(hhhd_WingGet, false);
			NGUITools.SetActive(hhhd_roulette_jchd, false);
			// The first-pay button shows until its status is HASGET, and the recharge button shows
			// exactly when it does not. Update keeps this pair exclusive later.
			btnShouChong.SetActive (MallMode.Instance.firstPayStatus != MallMode.FirstPayStatus.HASGET);
			btnChongzhi.SetActive (!btnShouChong.gameObject.activeSelf);
			// Must run after btnTouZi, btnKFHD and btn_roulette_jchd are found, because it reads
			// their state.
			UpdateHuoDongList();
			btn_cangbaoge.onClick = CangbaogeOnClick;
			btnCopy.onClick = CopyOnClick;
			btnLoginReward.onClick = LoginRewardOnClick;
			btnRank.onClick = RankOnClick;
			btnArena.onClick = ArenaOnClick;
			btnLilian.onClick = LilianOnClick;
			btnChongzhi.onClick = ChongzhiOnClick;
			btnChongzhi.onPress = ChongzhiOnPress;
			btnMail.onClick = MailOnClick;
			btnFriend.onClick = FriendOnClick;
			btnSign.onClick = SignOnClick;
			btnWing.onClick = WingOnClick;
			btnSetting.onClick = SettingOnClick;
			btnTitle.onClick = TitleOnClick;
			btnShouChong.onClick = ShouChongOnClick;
			btnTouZi.onClick = TouZiOnClick;
			btnKFHD.onClick = KaiFuHuoDongOnClick;
			btn_roulette_jchd.onClick = RouletteOnClick;
			btn_roulette.onClick = RouletteOnClick;
			// The shop, benefits and activities buttons of the function menu.
			FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_store").onClick = StoreOnClick;
			FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_fuli").onClick = FuliduoOnClick;
			FindInChild<Button>("vertical/btn_gongneng/function/grid/btn_huodong").onClick = ActivityOnClick;
			// The function menu toggles open or closed. While open, globalHandler closes it on any
			// click outside btnGongNeng.
			btnGongNeng.onClick = (GameObject obj) => {
				ToggleMenuSwitch();
			};
			// Toggles the activity sub-list and the mask together and repositions the grid,
			// because hidden children change the row order. The global click handler is installed
			// only when opening, so a click outside the list closes it.
			btnHuoDong.onClick = (GameObject obj) => {
                gHDlistObj.SetActive(!gHDlistObj.activeSelf);
                gHDlistGrid.Reposition();
				mask.SetActive(gHDlistObj.activeSelf);
				if (gHDlistObj.activeSelf)
				{
					UICamera.UIGlobalClickHandler = globalHandler;
				}
		    };
            showTween = FindInChild<TweenPlay>();
            LuckDrawMode.Instance.StartTips();
            MailMode.Instance.StartTips();
            // Runs last because it builds the layout lists from buttons found above.
            InitButtonOpen();
		}

        /// <summary>
        /// Builds the candidate lists and guide gates, then computes both layouts. Right-list order
        /// runs bottom to top; top-list order runs right to left and then wraps downward.
        /// </summary>
        private void InitButtonOpen()
        {
            _openedButtonsRight = new List<Button>();
			_openedButtonsTop = new List<Button>();
			_allButtonsRight = new List<Button> () {
                btnGongNeng,
                btnArena,
				btn_cangbaoge
            };
			_allButtonsTop = new List<Button> () {
                btnLilian,
                btnChongzhi,
				btnShouChong,
                btnLoginReward,
                btnHuoDong,
                btnSign,
			    btn_roulette
            };
			// The wing button is a candidate only while the wing grow list is empty. Otherwise it
			// is hidden and never laid out.
			if (WingMode.Instance.wingInfo.growList.Count == 0)
			{
				_allButtonsTop.Add(btnWing);
			}
			else
			{
				btnWing.SetActive(false);
			}
			// In TW_CHECK mode, title and rank are hidden and friend and setting move into the
			// freed slots. openButtonAdd also filters several buttons out of layout in this mode.
			if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
			{
				btnTitle.SetActive(false);
				btnRank.SetActive(false);
				btnFriend.transform.localPosition = new UnityEngine.Vector3(-98, 0);
				btnSetting.transform.localPosition = new UnityEngine.Vector3(-168, 0);
			}
			_buttonGuideRelation = new Dictionary<Button, int> ();
			_buttonGuideRelation.Add(btn_cangbaoge, 17);
            _buttonGuideRelation.Add(btnArena, 22);
            _buttonGuideRelation.Add(btnLilian, 30);
            // Top and right are laid out separately; each call recomputes only its own opened
            // list.
            UpdateButtonOpenStatus(true);
			UpdateButtonOpenStatus(false);
        }

		/// <summary>
		/// Adds a button to one side's candidate list or removes it, then lays that side out again.
		/// On the top side an add is ignored if the button is already present, and a remove hides
		/// it only if it was there. Nothing happens for a null button or before InitButtonOpen has
		/// built the lists.
		/// </summary>
		public void modifyButtonList(bool top, Button btn, bool isRemove) {
			if (btn == null)
				return;
			
			if (top) {
				if (_allButtonsTop == null)
					return;

				if (isRemove) {
					if(_allButtonsTop.IndexOf(btn) != -1) {
						btn.SetActive(false);
						_allButtonsTop.Remove(btn);
					}
				} else {
					if (_allButtonsTop.IndexOf(btn) == -1)
						_allButtonsTop.Add(btn);
				}
				UpdateButtonOpenStatus(true);
			} else {
				if (_allButtonsRight == null)
					return;
				
				if (isRemove) {
					btn.SetActive(false);
					_allButtonsRight.Remove(btn);
				} else {
					_allButtonsRight.Add(btn);
				}
				UpdateButtonOpenStatus(false);
			}
		}

		/// <summary>
		/// Recomputes the opened buttons for one side and positions them. When flyBtn is given,
		/// that button is snapped to its new slot but kept inactive, while the other moved buttons
		/// are queued in GuideView.moveButtons instead of being moved here.
		/// </summary>
		public void UpdateButtonOpenStatus(bool top, Button flyBtn = null)
        {
            // Skips the work when the view object is not present.
            if (gameObject == null)
                return;

			CalculateOpenedButton(top);

			if (top) {
				SetButtonPositionTop (flyBtn);
			} else {
				SetButtonPositionRight (flyBtn);
			}
		}

		/// <summary>
		/// Rebuilds the opened list for one side from its candidate list. At most one of the
		/// first-pay and recharge buttons gets through, depending on pay status. A guide-gated
		/// button opens only once the current main task's id is past the guide's trigger.
		/// </summary>
		private void CalculateOpenedButton(bool top)
        {
			List <Button> openedList = top ? _openedButtonsTop : _openedButtonsRight;
			List <Button> allList = top ? _allButtonsTop : _allButtonsRight;

			openedList.Clear ();
			// Used when there is no current main task, so a guided button opens whenever its
			// computed guide id is below this value.
			int curTaskGuide = 800000000;
			TaskVo _curTaskVo = TaskModel.Instance.CurrentMainTaskVo;
			if (_curTaskVo != null)
				curTaskGuide = (int)_curTaskVo.TaskId * 10 + TaskUtil.GetTaskTriggerType (_curTaskVo);

			for (int i = 0; i < allList.Count; i++) {
				Button _curButton = allList [i];
				if (MallMode.Instance.firstPayStatus == MallMode.FirstPayStatus.HASGET) {
					if (_curButton == btnShouChong)
						continue;
				} else {
					if (_curButton == btnChongzhi)
						continue;
				}
				if (_buttonGuideRelation.ContainsKey (allList [i])) {
					SysGuideVo sgVo = BaseDataMgr.instance.GetDataById<SysGuideVo> ((uint)_buttonGuideRelation [allList [i]]);
					int[] triggers = StringUtils.GetArrayStringToInt (sgVo.condition);
					int playerLevel = triggers [0];
					// Builds the guide id the same way, from the first condition value and the
					// trigger type. For condition 1002 and trigger type 1 this gives 10021, and
					// 10032 > 10021 opens the button.
					int currentID = sgVo.trigger_type + playerLevel * 10;
					if (curTaskGuide > currentID) {
						if (allList [i] == btnSign) {
						}
						openButtonAdd (openedList, allList [i]);
					}
				} else {
					openButtonAdd (openedList, allList [i]);
				}
			}
        }
	/// <summary>
	/// Final filter before a button counts as opened: it rejects nulls and duplicates, the
	/// TW_CHECK-hidden set, and the sign button once the sign count reaches the number of SysSignVo
	/// entries.
	/// </summary>
	private void openButtonAdd (List <Button> btnList, Button btn) {
		if (btnList == null || btn == null || btnList.Contains (btn)) {
			return;
		}
		if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK) {
			if (btn == btnLoginReward || btn == btnHuoDong || btn == btnSign || btn == btn_cangbaoge ||
		    	btn == btnTitle || btn == btnWing || btn == btnRank) {
				return;
			}
		}
		if (btn == btnSign && LoginAwardMode.Instance.signInfo != null && 
			LoginAwardMode.Instance.signInfo.times >= BaseDataMgr.instance.GetDicByType<SysSignVo> ().Keys.Count)
			return;
		
		btnList.Add (btn);
	}
		/// <summary>
		/// Places opened top buttons by their index among opened buttons only, so hidden candidates
		/// leave no gaps. Each candidate's red dot is hidden here; Update turns it back on within a
		/// second.
		/// </summary>
		private void SetButtonPositionTop (Button flyBtn = null)
		{
			float posX = 0.0f, posY = 0.0f;
			int rowNum = 0;
			float stepX = 75f;
			float stepY = 75f;

			for (int i = 0; i < _allButtonsTop.Count; i++) {
				if (_openedButtonsTop.Contains (_allButtonsTop [i])) {
					Vector3 localPos = _allButtonsTop [i].transform.localPosition;
					BoxCollider col = _allButtonsTop [i].gameObject.GetComponent <BoxCollider> ();

					// For opened index 6: x = -75 * (6 % 5) + 171 = 96 and y = -(6 / 5) * 75 =
					// -75, so it is the second button of the second row. Index 0 gives (171, 0).
					posX = -stepX * (rowNum % topButtonOneLineMax) + rightX;
					posY = - (rowNum / 5) * stepY;
					if (flyBtn == null) {
						localPos.x = posX;
						localPos.y = posY;
						_allButtonsTop [i].SetActive (true);
						_allButtonsTop [i].transform.localPosition = localPos;
					} else {
						// During a fly-in the flown button stays inactive, and other buttons are
						// queued only if their slot actually changed.
						_allButtonsTop [i].SetActive (flyBtn != _allButtonsTop [i]);
						if (localPos.x != posX || localPos.y != posY) {
							localPos.x = posX;
							localPos.y = posY;
							if (flyBtn == _allButtonsTop [i]) {
								_allButtonsTop [i].transform.localPosition = localPos;
							} else {
								GuideView.Instance.moveButtons.Add (_allButtonsTop [i].gameObject, localPos);
							}
						}
					}
					rowNum++;
				} else {
					_allButtonsTop [i].SetActive (false);
				}
				UISprite t = NGUITools.FindInChild < UISprite > (_allButtonsTop [i].gameObject, "hhhd");
				if (t != null) {
					NGUITools.SetActive (t, false);
				}
			}
		}

	/// <summary>
	/// Shows the pet-wakeup prompt below level 9. The first time it would show, and while the
	/// stored flag is unset, it stays hidden and starts a fly-in after 0.3 s, setting the flag so
	/// later calls just show it. PetFlying stays true until the fly-in finishes.
	/// </summary>
	private void CheckShowTrumpWakeup() {
		petWakeup.SetActive(MeVo.instance.Level < 9);
		if (petWakeup.gameObject.activeSelf && 
		    !LocalVarManager.GetBool("Pet_Wakeup_Fly_Flag")) {
			petWakeup.SetActive(false);
			LocalVarManager.SetBool("Pet_Wakeup_Fly_Flag", true);
			PetFlying = true;
			vp_Timer.In(0.3f, FlyTrumpWakeup);
		} else {
			PetFlying = false;
		}
	}

	/// <summary>
	/// Moves the prompt to the world origin, doubles its scale over 0.5 s, and restores the scale
	/// over 0.5 s after a further 0.5 s delay. It then tweens back to the saved local position over
	/// 0.6 s, and the callback ends the flight.
	/// </summary>
	private void FlyTrumpWakeup() {
		petWakeup.SetActive(true);
		Vector3 scale = petWakeup.transform.localScale;
		Vector3 pos = petWakeup.transform.localPosition;
		petWakeup.transform.position = Vector3.zero;
		Sequence sq = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
		sq.Append(HOTween.To(petWakeup.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(scale.x*2,scale.y*2,scale.z*2))));
		sq.Append(HOTween.To(petWakeup.transform, 0.5f, new TweenParms().Prop("localScale", scale).Delay(0.5f)));
		sq.Append(HOTween.To(petWakeup.transform, 0.6f, new TweenParms().Prop("localPosition", pos)
		                     .OnComplete(FlyTrumpWakeupCallBack)));
		sq.Play();
	}

	/// <summary>
	/// Re-applies the level rule in case the level changed during the tween, clears PetFlying, and
	/// asks MainLeftView to show the task guide.
	/// </summary>
	private void FlyTrumpWakeupCallBack() {
		petWakeup.SetActive(MeVo.instance.Level < 9);
		PetFlying = false;
		MainLeftView.Instance.ShowTaskGuide();
	}

	/// <summary>
	/// Stacks opened right-side buttons upward from bottomY in steps of 70: the first three go to
	/// -101.5, -31.5 and 38.5. Only Y is changed; X keeps the prefab value. The function also
	/// rechecks the pet-wakeup prompt, which lives in the same column.
	/// </summary>
	private void SetButtonPositionRight (Button flyBtn = null) {
		float posY = bottomY;
		//坐标
		for (int i = 0; i < _allButtonsRight.Count; i++) {
			if (_openedButtonsRight.Contains (_allButtonsRight [i])) {
				Vector3 localPos = _allButtonsRight[i].transform.localPosition;
				if (flyBtn == null) {
					_allButtonsRight [i].SetActive (true);
					localPos.y = posY;
					_allButtonsRight [i].transform.localPosition = localPos;
				} else {
					_allButtonsRight [i].SetActive (flyBtn != _allButtonsRight [i]);
					if (localPos.y != posY) {
						localPos.y = posY;
						if (flyBtn == _allButtonsRight [i]) {
							_allButtonsRight [i].transform.localPosition = localPos;
						} else {
							GuideView.Instance.moveButtons.Add(_allButtonsRight[i].gameObject, localPos);
						}
					}
				}
				posY += 70;
			} else {
				_allButtonsRight [i].SetActive (false);
			}
			UISprite t = NGUITools.FindInChild < UISprite > (_allButtonsRight [i].gameObject, "hhhd");
			if (t != null) {
				NGUITools.SetActive (t, false);
			}
		}
		CheckShowTrumpWakeup ();
	}

        /// <summary>
        /// Shows the investment and server-rank entries from their modes. The parent activity
        /// button shows if at least one of its sub-entries can show, and the grid is repositioned
        /// to close any gaps.
        /// </summary>
        private void UpdateHuoDongList(){
			btnTouZi.SetActive(!InvestPlanMode.Instance.AllGet);
            btnKFHD.SetActive(RankMode.Instance.IsShow);
			btnHuoDong.SetActive(!InvestPlan.InvestPlanMode.Instance.AllGet || RankMode.Instance.IsShow
			                     || btn_roulette_jchd.gameObject.activeSelf);
            gHDlistObj.GetComponent<UIGrid>().Reposition();
        }

        private void ToggleMenuSwitch() {
		FunctionMenuSwitch(!gnIsOpen);
        }

		private void MaskOnClick(GameObject go) {
		}

        /// <summary>
        /// Slides the function grid to x = 0 (open) or x = 500 (closed) over 0.2 s and mirrors the
        /// state on the mask. The global click handler is installed only when opening.
        /// </summary>
        private void FunctionMenuSwitch(bool open)
        {
            Vector3 lp = gnObj.transform.localPosition;
            if (open == true)
            {
                lp.x = 0;
            }
            else
            {
                lp.x = 500;
            }
            TweenPosition.Begin(gnObj, 0.2f, lp);
            gnIsOpen = open;
            mask.SetActive(gnIsOpen);
			if (gnIsOpen) {
				UICamera.UIGlobalClickHandler = globalHandler;
			}
        }

        /// <summary>
        /// Closes the function menu when a click lands outside its toggle button. It also closes
        /// the activity list and mask when the click is not on the list's toggle or any of its
        /// three entries.
        /// </summary>
        private void globalHandler(GameObject target) {
            if (gnIsOpen && target != btnGongNeng.gameObject) {
                ToggleMenuSwitch();
            }
            if (gHDlistObj.activeSelf &&
                target != btnHuoDong.gameObject &&
                target != btnKFHD.gameObject &&
                target != btnTouZi.gameObject &&
                target != btn_roulette_jchd.gameObject)
            {
                gHDlistObj.SetActive(false);
				mask.SetActive(false);
            }
            return;
        }

		private void ShouChongOnClick(GameObject go) {
			ViewManager.CloseAllView ();
			MallMode.Instance.ClickFirstPay = true;
			MallMainView.Instance.OpenView (MallMainView.OpenType.FirstPay);
		}

		private void TouZiOnClick(GameObject go) {
			gHDlistObj.SetActive(false);
            ViewManager.CloseAllView();
			InvestPlanMainView.Instance.OpenView (InvestPlanMainView.OpenType.Investplan);
		}

		private void KaiFuHuoDongOnClick(GameObject go) {
			gHDlistObj.SetActive(false);
            ViewManager.CloseAllView();
			TopListActivitiesView.Instance.OpenView ();
		}

		private void RouletteOnClick(GameObject go) {
			gHDlistObj.SetActive(false);
			ViewManager.CloseAllView ();
			GiftLuckyRouletteView.Instance.OpenView ();
		}

        private void SignOnClick(GameObject go) {
			// Opens the view only if level-limit check 16 passes; the same pattern with other ids
			// guards settings, title, benefits and activities.
			if (OpenLevelLimitManager.CheckOpenState(16, true)){
				ViewManager.CloseAllView ();
				LoginAwardView.Instance.OpenView ();
			}
		}

		private void WingOnClick(GameObject go) {
			WingGetView.Instance.OpenView ();
		}

        private void SettingOnClick(GameObject go)
        {
			if (OpenLevelLimitManager.CheckOpenState(9, true)) {
				ViewManager.CloseAllView ();
				SystemSettingView.Instance.OpenView ();
			}
        }

		private void TitleOnClick(GameObject go)
        {
			if (OpenLevelLimitManager.CheckOpenState(66, true)) {
				ViewManager.CloseAllView ();
				TitleView.Instance.OpenView ();
			}
        }

		private void ZaiXianBtnClick(GameObject go) {
			ViewManager.CloseAllView ();
			Com.Game.Module.Activity.ActivityView.Instance.OpenView(Com.Game.Module.Activity.ActivityView.ActivityType.ONLINE);
		}

        private void MailOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
            MailView.Instance.OpenView();
        }

        private void FriendOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
            FriendControl.Instance.OpenView(FriendViewType.MyFriend);
        }

		/// <summary>
		/// Records when a press starts, so ChongzhiOnClick can measure how long passed before the
		/// click.
		/// </summary>
		private void ChongzhiOnPress(GameObject go, bool state) {
			if (state) {
				_chongZiTestTime = Time.time;
			}
		}

        private void ChongzhiOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
            MallMainView.Instance.OpenView(MallMainView.OpenType.Pay);
			// If at least 10 seconds passed since the recorded press or last click,
			// PayView.TestPay is also called; the timestamp is then reset.
			if (Time.time - _chongZiTestTime >= 10) {
				PayView.Instance.TestPay();
			}
			_chongZiTestTime = Time.time;
        }

		private void LilianOnClick(GameObject go) {
			ViewManager.CloseAllView ();
			ExperienceView.Instance.OpenView();
		}

		private void ArenaOnClick(GameObject go) {
			ViewManager.CloseAllView();
			ArenaView.Instance.OpenArenaMainView ();
		}

        private void RankOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
            TopListView.Instance.OpenView();
        }

        private void LoginRewardOnClick(GameObject go) {
            ViewManager.CloseAllView();
            ActivityView.Instance.OpenView ();
        }

		private void CangbaogeOnClick(GameObject go)
		{
			ViewManager.CloseAllView();
			LuckDrawView.Instance.OpenView ();
		}

        private void StoreOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
			StoreShopView.Instance.OpenView(com.game.consts.StoreShopConst.StoreType.SHOPTYPE_GERNAL);
        }

		private void CopyOnClick(GameObject go)
		{
			ViewManager.CloseAllView();
			CopyControl.Instance.RunAndOpenCopy(Com.Game.Module.Copy.CopyType.NORMAL_COPY);
		}

		private void FuliduoOnClick(GameObject go) {
			//功能开启等级
			if (OpenLevelLimitManager.CheckOpenState(23, true)){
				ViewManager.CloseAllView ();
				MainActivityListView.Instance.openBenefitView();
			}
		}

		public void ActivityOnClick (GameObject go) {
			//功能开启等级
			if (OpenLevelLimitManager.CheckOpenState(25, true)){
				ViewManager.CloseAllView ();
				MainActivityListView.Instance.openActivityView();
			}
		}

		//----------------------------------------------------------------------
		private float nextShowTipsTime = 0;
		/// <summary>
		/// The online countdown advances every frame. Everything else runs at most once per second,
		/// gated by nextShowTipsTime.
		/// </summary>
		public override void Update() {
			CountDownOnline(Time.deltaTime);
			if (Time.time > nextShowTipsTime) {
                //首冲
				bool lastShouChongstate = btnShouChong.gameObject.activeSelf;
                // When the first-pay button changes visibility, recharge takes the old first-pay
                // state. For example, first pay going from shown to hidden shows recharge, and the
                // top row is laid out again so the two swap slots.
                btnShouChong.SetActive(MallMode.Instance.firstPayStatus != MallMode.FirstPayStatus.HASGET);
                if (lastShouChongstate != btnShouChong.gameObject.activeSelf)
                {
                    btnChongzhi.SetActive(lastShouChongstate);
					//首充显示状态改变，重刷布局
					UpdateButtonOpenStatus(true);
                }
				//投资计划
				btnTouZi.SetActive(!InvestPlanMode.Instance.AllGet);
				//滚盘
				btn_roulette_jchd.SetActive(GiftLuckyRouletteMode.Instance.ActivityNum > 0);
				if (btn_roulette != null) {
					if (GiftLuckyRouletteMode.Instance.ActivityNum > 1) {
						if (!btn_roulette.gameObject.activeSelf) {
							modifyButtonList(true, btn_roulette, false);
						}
					} else if (btn_roulette.gameObject.activeSelf) {
						modifyButtonList (true, btn_roulette, true);
					}
				}
				if (GameConfig.FuncMode == FUNCTION_MODE.NORMAL) {
					// In NORMAL mode, if the activity button ends up hidden, the sign button takes
					// its world position.
					btnHuoDong.SetActive (!InvestPlanMode.Instance.AllGet || RankMode.Instance.IsShow || btn_roulette_jchd.gameObject.activeSelf);
					if (!btnHuoDong.gameObject.activeSelf) {
						btnSign.transform.position = btnHuoDong.transform.position;
					}
				}
				nextShowTipsTime = Time.time + 1;
				NGUITools.SetActive(hhhd_Mail, MailMode.Instance.ShowTips);
				NGUITools.SetActive(hhhd_Friend, FriendMode.Instance.ShowTips);
				NGUITools.SetActive(hhhd_Experience, ExplorationMode.Instance.ShowTips || BossMode.Instance.ShowTips
				                    || SummonBossMode.Instance.ShowTipsWeapon || SummonBossMode.Instance.ShowTipsFashion);
				NGUITools.SetActive(hhd_gongneng, MailMode.Instance.ShowTips || FriendMode.Instance.ShowTips);
				NGUITools.SetActive(hhd_Pay, MallMode.Instance.ShowTips);
				NGUITools.SetActive (hhhd_InvestPlan, InvestPlanMode.Instance.ShowTips);
				NGUITools.SetActive (hhhd_roulette_jchd, GiftLuckyRouletteMode.Instance.ShowTips);
				NGUITools.SetActive (hhhd_roulette, hhhd_roulette_jchd.gameObject.activeSelf);
				NGUITools.SetActive (hhhd_JCHD, InvestPlanMode.Instance.ShowTips || hhhd_roulette_jchd.gameObject.activeSelf);
				NGUITools.SetActive (hhd_Shouchong, MallMode.Instance.ShowTips);
				// The sign and login-reward dots update only from level 10, and the draw dot only
				// from level 15. Below those levels they keep whatever state they last had.
				if (MeVo.instance.Level >= 10) {
					NGUITools.SetActive (hhhd_Sign, LoginAwardMode.Instance.ShowTips);
					NGUITools.SetActive (hhd_LoginReward, Com.Game.Module.Activity.ActivityMode.Instance.LoginTips 
					                     || Com.Game.Module.Activity.ActivityMode.Instance.LevelTips 
					                     || _showOnlineHit);
				}
				if (MeVo.instance.Level >= 15) {
					NGUITools.SetActive (hhd_cangbaoge, LuckDrawMode.Instance.ShowTips && OpenLevelLimitManager.CheckOpenState (11, false));
				}
                NGUITools.SetActive(hhhd_WingGet, WingGetView.Instance.ShowTips);
                ShowFirstPayEffect();
			}
		}

        private bool bLoadingEffect = false;
        /// <summary>
        /// Adds or removes the first-pay glow under btnShouChong to match MallMode.ShowEffect.
        /// bLoadingEffect blocks a second load while one is in flight, and an existing "effect"
        /// child is reused instead of reloaded.
        /// </summary>
        public void ShowFirstPayEffect()
        {
            if (bLoadingEffect)
            {
                return;
            }
            GameObject effect = NGUITools.FindChild(btnShouChong.gameObject, "effect");
            if (!MallMode.Instance.ShowEffect)
            {
                if (effect != null)
                {
                    GameObject.Destroy(effect);
                    effect = null;
                }
                return;
            }
            if (effect != null)
            {
                return;
            }
            string url = UrlUtils.GetUIEffectUrl("30060");
            bLoadingEffect = true;
            AssetManager.Instance.LoadAsset<GameObject>(url, (GameObject obj1) =>
                {
                    bLoadingEffect = false;
                    if (obj1 != null)
                    {
                        // Looks up the child again, because one may have been attached while the
                        // asset was loading; any existing one is replaced.
                        effect = NGUITools.FindChild(btnShouChong.gameObject, "effect");
                        if (effect != null)
                        {
                            GameObject.Destroy(effect);
                            effect = null;
                        }
                        GameObject eobj = GameObject.Instantiate(obj1) as GameObject;
                        CommonEffectControler.DoGameObject(eobj,url);
                        // Puts the effect on Viewport when this view is on the NGUI layer and on
                        // TopUI otherwise, so it draws with the matching camera.
                        switch (LayerMask.LayerToName(gameObject.layer))
                        {
                            case ("NGUI"):
                                NGUITools.SetLayer(eobj, LayerMask.NameToLayer("Viewport"));
                                break;
                            default:
                                NGUITools.SetLayer(eobj, LayerMask.NameToLayer("TopUI"));
                                break;
                        }
                        eobj.SetActive(false);
                        eobj.name = "effect";
                        // Saves the prefab scale before reparenting and applies it again after, so
                        // the button's scale does not change the effect's size.
                        Vector3 scale = eobj.transform.localScale;
                        eobj.transform.parent = btnShouChong.transform;
                        eobj.transform.localPosition = new Vector3(2, 5.0f, 0);
                        eobj.transform.localScale = scale;
                        eobj.transform.localEulerAngles = Vector3.zero;
                        eobj.SetActive(true);
                    }
                }, null, true, true);
        }

        /// <summary>
        /// On each open: refreshes the online timer from the end time, requests summon-boss info
        /// for types 1 and 2, and hides recharge when payment is not opened. It hides the whole
        /// view on bzdzzc maps, then syncs the experience activity buttons.
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            UpdateOnlineInfo(-1);
			SummonBossMode.Instance.RequestSummonBossInfo (1);
			SummonBossMode.Instance.RequestSummonBossInfo (2);
            if (!LoginMode.Instance.PaymentOpened)
            {
                btnChongzhi.gameObject.SetActive(false);
            }
            // On bzdzzc maps the whole view is hidden.
            if (AppMap.Instance.mapParser.MapVo.type == (int)EnumMapType.bzdzzc)
            {
                gameObject.SetActive(false);
            }
			updateActBtnState ();
        }

		/// <summary>
		/// Each activity button is removed while its mode reports no tips and added while it does,
		/// so it appears only when that activity has something pending.
		/// </summary>
		private void updateActBtnState() {
			modifyButtonList (true, btn_act_3, !BossMode.Instance.ShowTips);
			modifyButtonList (true, btn_act_5, !QuizMode.Instance.ShowTips);
			modifyButtonList (true, btn_act_6, !SummonBossMode.Instance.ShowTipsWeapon);
			modifyButtonList (true, btn_act_7, !SummonBossMode.Instance.ShowTipsFashion);
			modifyButtonList (true, btn_act_9, !PVPDuelMode.Instance.ShowTips);
			modifyButtonList (true, btn_act_10, !TeamCopyMode.Instance.ShowTips);
		}

        /// <summary>
        /// Parses the activity type from the third '_'-separated part of the button name, so
        /// "btn_act_3" gives type 3; int.Parse throws if that part is not a number. The button's
        /// name and background sprites are then switched to the experience atlas.
        /// </summary>
        private void setExperienceActBtn(Button btn)
        {
            btn.onClick = OnExperienceActClick;
            btn.SetActive(false);
            string[] data = btn.gameObject.name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            int type = int.Parse(data[2]);
            ExperienceView.ExperienceItemType e_type = (ExperienceView.ExperienceItemType)(type);
            experienceActBtnDic[e_type] = btn;

            UIAtlas atlas = AtlasManager.Instance.GetAtlas("ExperienceAtlas");
            UISprite name = btn.FindInChild<UISprite>("name");
            UISprite bg = btn.FindInChild<UISprite>("background");
            name.atlas = atlas;
            name.MakePixelPerfect();
            name.transform.localScale = Vector3.one;
            bg.atlas = atlas;
        }

        /// <summary>
        /// Derives the type from the clicked object's name the same way setExperienceActBtn does,
        /// so the two must stay in step with the naming.
        /// </summary>
        private void OnExperienceActClick(GameObject go)
        {
            string[] data = go.name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            int type = int.Parse(data[2]);
            ExperienceView.ExperienceItemType e_type = (ExperienceView.ExperienceItemType)(type);
            ExperienceMode.Instance.OpenExperieItem(e_type);
        }

        /// <summary>
        /// Fires any pending guide callback before closing, so the guide is not left waiting for a
        /// click that can no longer arrive.
        /// </summary>
        protected override void HandleBeforeCloseView()
        {
			if (guideDelegate != null) {
				guideDelegate();
				guideDelegate = null;
			}
        }

        //添加灵石
        private void AddLingshiBtnClick(GameObject go)
        {
        }
        //----------------------------------------------------------------------
        public override void RegisterUpdateHandler()
        {
            // Each subscription here has a matching removal in CancelUpdateHandler; adding one
            // without the other would leave a handler bound after the view goes away.
            ActivityMode.Instance.dataUpdated += UpdateOnlineInfoHandler;
            RankMode.Instance.dataUpdated += UpdateRankHandler;
            WingMode.Instance.dataUpdated += UpdateWingHandler;
			ExperienceMode.Instance.dataUpdatedWithParam += UpdateExperienceActBtn;
			RoleMode.Instance.dataUpdated += UpdateRoleDataHandler;
        }
        //----------------------------------------------------------------------
        public override void CancelUpdateHandler()
        {
            ActivityMode.Instance.dataUpdated -= UpdateOnlineInfoHandler;
            RankMode.Instance.dataUpdated -= UpdateRankHandler;
            WingMode.Instance.dataUpdated -= UpdateWingHandler;
			ExperienceMode.Instance.dataUpdatedWithParam -= UpdateExperienceActBtn;
			RoleMode.Instance.dataUpdated -= UpdateRoleDataHandler;
		}

        private void UpdateRoleDataHandler(object sender, int code)
        {
			// On a level-up, ActivityMode rechecks its level-reward tips, which feed the
			// login-reward red dot.
			if(code == RoleMode.Instance.PLAYER_UPGRADE_INFO)
            {
                ActivityMode.Instance.checkLevelTips();
            }
        }
        //----------------------------------------------------------------------
        private void UpdateExperienceActBtn(object sender, int code, object param)
        {
            // The event's state decides the button: true adds it to the top row and false removes
            // it. Types with no registered button are ignored.
            ExperienceActBtnUpdateEvent data = param as ExperienceActBtnUpdateEvent;
            Button btn = null;
            if (experienceActBtnDic.ContainsKey(data.type))
            {
                btn = experienceActBtnDic[data.type];
            }
            if (btn != null)
            {
                modifyButtonList(true, btn, !data.state);
            }
        }

        //----------------------------------------------------------------------
		private void UpdateWingHandler(object sender, int code) { if (code == WingMode.Instance.UPDATE_CODE_1) {
				// When WingMode reports UPDATE_CODE_1, the wing button is taken out of the top
				// layout for good.
				modifyButtonList (true, btnWing, true); }
		}

        private void UpdateRankHandler(object sender, int code) { if (code == 110) { UpdateHuoDongList(); } }

        private void UpdateOnlineInfoHandler(object sender, int code) { if (code == 3 || code == 4) {
                // Codes 3 and 4 refresh the online timer through a zero-delay vp_Timer call
                // instead of directly.
                vp_Timer.In(0, () => { UpdateOnlineInfo(-1); }, null); } }

        //----------------------------------------------------------------------
        private void CountDownOnline(float value) {
			bool _allGet = ActivityView.Instance.CheckAllGet();
            if (!_btnZaixian.gameObject.activeInHierarchy) {
                if (!_allGet) {
                    curOnlineTime = ActivityMode.Instance.OnlineEndTime - Time.time;
                    _btnZaixian.SetActive(true); }}
			else if ((_btnZaixian.gameObject.activeInHierarchy) && (_allGet)) {
				_showOnlineHit = false;
				_btnZaixian.SetActive(false);
			} else if (curOnlineTime > 0) {
                curOnlineTime = Math.Max(0, curOnlineTime - value);
                if ((curOnlineTime == 0) || (lastSecond != (int)curOnlineTime)) {
                    lastSecond = (int)curOnlineTime;
                    UpdateOnlineInfo(curOnlineTime); }}
        }

        /// <summary>
        /// A negative time means recompute from OnlineEndTime; a non-negative one is taken as the
        /// remaining seconds. At zero or below, with rewards still unclaimed, the label shows the
        /// ready text and the red dot flag is set. Otherwise the label shows the rounded seconds
        /// through TimeUtil, so 125.4 becomes 125.
        /// </summary>
        private void UpdateOnlineInfo(float time) {
            if (time >= 0) {
                curOnlineTime = time; } 
			else {
					curOnlineTime = ActivityMode.Instance.OnlineEndTime - Time.time; }
			if ((curOnlineTime <= 0) && (!ActivityView.Instance.CheckAllGet())) {
				_labZaixian.text = LanguageManager.GetWord("MainTopRightView_200");
				_showOnlineHit = true;
			}
			else {
                _showOnlineHit = false;
                _labZaixian.text = TimeUtil.GetTimeHhmmss(Convert.ToInt32(curOnlineTime));
			}
        }

        public void EndPlay() { }

        /// <summary>
        /// Returns without action when the display or its base object is missing. Otherwise it
        /// opens AutoShieldView and starts auto-pathing to the display.
        /// </summary>
        private void MoveTo(BaseDisplay display) {
            if (display == null) { return; }
            if (display.GoBase == null) { return; }
            AutoShieldView.Instance.OpenView ();
			AutoRoad.intance.moveTo(display);
        }

		/// <summary>
		/// Replaces the global click handler during a guide step. A click on anything other than
		/// the guide object runs the stored callback, and either way the stored pair is cleared, so
		/// the callback fires at most once.
		/// </summary>
		private void GuideGlobalHandler(GameObject target) {
			if (guideObj != target) {
				if (guideDelegate != null) {
					guideDelegate();
				}
			}
			guideDelegate = null;
			guideObj = null;
		}

		/// <summary>
		/// Closes the function menu first so it cannot cover the guide target, then routes the next
		/// global click to GuideGlobalHandler.
		/// </summary>
		public void SetGuildeGlobaHandler(UIWidgetContainer.GuideDelegate handler, GameObject go) {
			if (gnIsOpen) {
				ToggleMenuSwitch();
			}
			guideDelegate = handler;
			guideObj = go;
			UICamera.UIGlobalClickHandler = GuideGlobalHandler;
		}
	}
}
