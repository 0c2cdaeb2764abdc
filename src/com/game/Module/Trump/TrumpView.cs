/*
 * Hosts the trump screen and coordinates its sub-views, which share this view's loaded hierarchy.
 * On open, the root is hidden, each sub-view singleton is bound once to a named child, the info,
 * equip and upgrade panels are hidden, and the list view opens. Closing closes every sub-view.
 * Destroy clears them and resets the binding flag so the next load binds again. Update advances
 * the skill countdown while it is running.
 */
using com.game.module.test;
using com.game.vo;
using UnityEngine;
using Com.Game.Module.Tips;
using Com.Game.Module.Manager;
using com.game.manager;
using Com.Game;

using Com.Game.Module;

namespace Com.Game.Module.Trump
{
	class TrumpView : BaseView<TrumpView>
	{
		public override string url
		{
			get { return "UI/Trump/TrumpView.assetbundle"; }
		}
		
		public override int panelID
		{
			get { return 4; }
		}
		
		public override bool IsShowMoney
		{
			get { return true; }
		}
		
		public override ViewLayer layerType
		{
			get { return ViewLayer.MiddleLayer; }
		}
		
		public override ViewType viewType 
		{ 
			get{ return ViewType.CityView; }
		}
		
		public override bool waiting
		{
			get{ return true; }
		}
		
		public override bool isDestroy
		{
			get{ return true; }
		}
		
		/// <summary>
		/// True once the sub-views are bound to this hierarchy. Destroy resets it so a freshly
		/// loaded hierarchy is bound again.
		/// </summary>
		private bool subViewInit = false;
		public EventDelegate.Callback UpdateCallback;
		
		protected override void Init()
		{
			NGUITools.SetLayer(FindChild("tips"), LayerMask.NameToLayer("TopUI"));
		}

		protected override void HandleAfterOpenView()
		{
			base.HandleAfterOpenView();

			// The root stays hidden until the sub-views are bound and the extra panels are hidden,
			// so they do not show for a frame.
			gameObject.SetActive(false);
			DelayShow();
		}

		protected override void HandleBeforeCloseView()
		{
			base.HandleBeforeCloseView();
			TrumpSkillTips.Instance.clear();
			Singleton<TrumpListView>.Instance.CloseView();
			Singleton<TrumpInfoView>.Instance.CloseView();
			Singleton<TrumpEquipView>.Instance.CloseView();
			Singleton<TrumpUpView>.Instance.CloseView();
		}

		private void DelayShow()
		{
			InitSubView();

			Singleton<TrumpInfoView>.Instance.gameObject.SetActive(false);
			Singleton<TrumpEquipView>.Instance.gameObject.SetActive(false);
			Singleton<TrumpUpView>.Instance.gameObject.SetActive(false);

			NGUITools.FindChild(gameObject, "tips").SetActive(true);

			gameObject.SetActive(true);

			Singleton<TrumpListView>.Instance.OpenView();
		}
		
		private void InitSubView()
		{
			if (!subViewInit)
			{

				// Each sub-view takes a named child of this view as its root object instead of
				// loading its own.
				Singleton<TrumpListView>.Instance.gameObject = NGUITools.FindChild(gameObject, "trumplist");
				
				Singleton<TrumpInfoView>.Instance.gameObject = NGUITools.FindChild(gameObject, "trumpinfo");

				Singleton<TrumpEquipView>.Instance.gameObject = NGUITools.FindChild(gameObject, "equip");
				// The equip panel is moved to the Viewport layer and the tips child to TopUI.
				NGUITools.SetLayer(Singleton<TrumpEquipView>.Instance.gameObject, LayerMask.NameToLayer("Viewport"));

				Singleton<TrumpUpView>.Instance.gameObject = NGUITools.FindChild(gameObject, "trumpUp");

				TrumpSkillTips.Instance.init(NGUITools.FindChild(gameObject, "tips/tipstalent"));
			}

			subViewInit = true;

		}

		public Button GetGuideButton()
		{
			return null;
		}
		
		// 关闭
		public override void CloseView()
		{
			base.CloseView();
		}

		/// <summary>
		/// Advances the skill countdown only while it is above zero and the info view has built its
		/// skill view.
		/// </summary>
		public override void Update()
		{
			// 技能倒计时处理			 
			if(Singleton<TrumpInfoView>.Instance.skillView != null && Singleton<TrumpMode>.Instance.skillPointInfo.countdown > 0)
			{
				Singleton<TrumpInfoView>.Instance.skillView.UpdateTimeInfo();
			}
		}

		public override void Destroy()
		{
			subViewInit = false;

			base.Destroy();
			TrumpSkillTips.Instance.clear();
			
			Singleton<TrumpListView>.Instance.Clear();
			Singleton<TrumpInfoView>.Instance.Clear();
			Singleton<TrumpEquipView>.Instance.Clear();
			Singleton<TrumpUpView>.Instance.Clear();
		}

		/// <summary>
		/// 修改待机显示y坐标偏移
		/// </summary>
		/// <returns>The display y offset.</returns>
		/// <param name="id">Identifier.</param>
		public static int ModelDisplayYOffset(uint id)
		{
			// Ids 199 and 200 are drawn 52 units lower, and all other ids keep an offset of 0.
			if( id == 199 || id == 200 )
			{
				return -52;
			}
			return 0;
		}

		/// <summary>
		/// 修改待机显示缩放
		/// </summary>
		/// <returns>The display scale.</returns>
		/// <param name="id">Identifier.</param>
		public static float ModelDisplayScale(uint id)
		{
			// Ids 103 and 192 are drawn at normal scale, and every other id at 1.8.
			if( id == 103 || id == 192 ) //王国骑士、屠兽者
			{
				return 1f;
			}
			return 1.8f;
		}
	}
}
