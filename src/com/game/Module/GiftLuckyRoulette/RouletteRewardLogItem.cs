/*
 * Fills one row of a roulette reward log from a RouletteRewardLogVO. The name and reward labels
 * share one color tag, which is switched when the entry's player name equals the local player's
 * name.
 */
using com.game.data;
using com.game.manager;
using com.game.module.test;
using UnityEngine;
using com.game.vo;

namespace com.game.module.GiftLuckyRoulette
{
	public class RouletteRewardLogItem:SimpleView
	{
		protected override void Init ()
		{
			lab_name = FindInChild<UILabel>( "name" );
			lab_reward = FindInChild<UILabel>( "reward" );
		}

		public void setInfo( RouletteRewardLogVO vo )
		{
			this.vo = vo;
			string color = "[00ff00]";
			if (this.vo.playerName == MeVo.instance.Name) 
			{
				color = "[fed600]";
			}
			lab_name.text = color + this.vo.playerName;
			var goods= BaseDataMgr.instance.getGoodsVo (vo.goodsID);
			// The reward text is the color tag, a localized prefix, the count and the goods name,
			// joined with no separators; a count of 3 gives tag + prefix + "3" + name.
			lab_reward.text = color + LanguageManager.GetWord( "RouletteRewardLogItem_100") + vo.num + goods.name;
		}

		private RouletteRewardLogVO vo;
		private UILabel lab_name;
		private UILabel lab_reward;
	}

	public class RouletteRewardLogVO
	{
		public string playerName;
		public uint goodsID;
		public uint num;
	}
}
