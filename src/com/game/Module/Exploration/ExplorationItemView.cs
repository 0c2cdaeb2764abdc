/*
 * Wraps one exploration dungeon card, given its GameObject. The constructor looks up the card's
 * widgets and creates three star sprites and three reward slots. updateView fills the card from
 * the SysExploration config row for an id and centers the visible stars and rewards. The fight
 * button checks the entry count and the cooldown in ExplorationMode before opening the trump
 * choice, whose callback switches to the dungeon map.
 */
using System.Collections.Generic;
using com.game.data;
using com.game.manager;
using com.game.module.map;
using com.game.module.SystemData;
using com.game.module.test;
using com.game.Public.Message;
using com.game.utils;
using Proto;
using UnityEngine;
using Com.Game.Module.Trump;

namespace Com.Game.Module.Exploration
{
	internal class ExplorationItemView
	{
		public GameObject gameObject;
		private GameObject starsParetObj;
		private GameObject itemsParetObj;
		public Button btnFight;
		private UILabel txtTitle;
		private UILabel txtDesc;
		private UISprite pic;
		private Button btnQuestion;
		private List<UISprite> stars;
		private List<ItemContainer> items;
		public GameObject tips;

		/// <summary>
		/// Null until updateView runs. The question-press and fight handlers read its map_id, so
		/// they depend on updateView having run.
		/// </summary>
		public SysExploration data{ get; private set; }

		public ExplorationItemView (GameObject go)
		{
			stars = new List<UISprite>();
			items = new List<ItemContainer> ();

			this.gameObject = go;
			init ();
		}

		public void init ()
		{
			this.btnFight = NGUITools.FindInChild<Button> (gameObject, "btn_fight");
			this.btnQuestion = NGUITools.FindInChild<Button> (gameObject, "question");
			this.txtTitle = NGUITools.FindInChild<UILabel> (gameObject, "title");
			this.txtDesc = NGUITools.FindInChild<UILabel> (gameObject, "desc");
			this.pic = NGUITools.FindInChild<UISprite> (gameObject, "pic");
			this.tips = NGUITools.FindChild (gameObject, "tips");
			tips.SetActive (false);
			this.starsParetObj = NGUITools.FindChild (gameObject, "stars");
			this.itemsParetObj = NGUITools.FindChild (gameObject, "items");

			// Children are looked up by the names "1" to "3", so each card must have exactly those
			// star and reward children.
			for (int i = 1; i <= 3; i++) {
				this.stars.Add (NGUITools.FindInChild<UISprite> (starsParetObj, (i).ToString ()));
				// An ItemContainer component is added to each reward child every time init runs.
				this.items.Add(NGUITools.FindChild(itemsParetObj,(i).ToString()).AddComponent<ItemContainer>().initContainer());
			}

			btnQuestion.onPress = onBtnQuestinPress;
			btnFight.onClick = onFightClick;
		}

		public void updateView(uint id)
		{
			this.data = BaseDataMgr.instance.GetDataById<SysExploration>  (id);
			
			this.txtTitle.text = this.data.name;
			this.txtDesc.text = this.data.desc;
			this.pic.spriteName = this.data.res_id.ToString();

			
			for(int i=0;i<3;i++){
				// Star i is shown when i is below the star count. For example, star 2 shows stars
				// 0 and 1 and hides star 2.
				NGUITools.SetActive(this.stars[i],i<this.data.star);
			}
			// Shifts the star row right by 32 for each missing star. For example, 1 star moves it
			// by 64, which keeps the visible stars centered.
			this.starsParetObj.transform.localPosition = new Vector3((3-this.data.star)*32,this.starsParetObj.transform.localPosition.y);
			
			int[] rewardShow = StringUtils.GetStringToInt (this.data.reward_show);
			
			// At most three rewards are shown. Extra ids in reward_show are ignored, and unused
			// slots are hidden.
			for (int i = 0; i < this.items.Count; i++) {
				if(i < rewardShow.Length){
					this.items[i].setGoods((uint)rewardShow[i],0,true);
					this.items[i].updateGoodsSprite();
					this.items[i].SetActive(true);
				}else{
					this.items[i].SetActive(false);
				}
			}

			// Centers the reward row the same way, 35 per missing slot. For example, 2 rewards
			// shift it by 35.
			this.itemsParetObj.transform.localPosition = new Vector3((3-rewardShow.Length)*35,this.itemsParetObj.transform.localPosition.y);

		}
		
		private void onBtnQuestinPress(GameObject go ,bool state){
			if (state) {
				SysMapVo vo = BaseDataMgr.instance.GetMapVo((uint)this.data.map_id);
				NGUITools.FindInChild<UILabel>(this.tips,"txt").text = vo.desc;
			}
			tips.SetActive (state);
		}

		private void onFightClick(GameObject go)
		{
			int time = Singleton<ExplorationMode>.Instance.endTimestamp - ServerTime.Instance.Timestamp;
			// The entry-count limit is checked before the cooldown, so a player who hits both sees
			// only the count message.
			if (Singleton<ExplorationMode>.Instance.data.enterCounter >=Singleton<ExplorationMode>.Instance.enterCountMax) {
				MessageManager.ShowError(LanguageManager.GetWord("ExplorationItemView_100"));
			}else if (time > 0) {
				MessageManager.ShowError(LanguageManager.GetWord("ExplorationItemView_200"));
			} else {
				Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnExploration,choiceTrumpBack,(uint)this.data.map_id);
			}
		}

		private void choiceTrumpBack()
		{
			Singleton<MapMode>.Instance.changeScene((uint)this.data.map_id);
		}

		/// <summary>
		/// Drops the lists only. The GameObject and its handlers are left in place.
		/// </summary>
		public void destroy ()
		{
			this.stars = null;
			this.items = null;
		}


	}
}
