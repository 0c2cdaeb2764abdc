/*
 * Registers the handlers for the four five-refine messages and feeds their results into
 * FiveRefineMode. Energy and trial info are stored there. A reward message merges its single trial
 * into the list and opens the reward view. The claim reply shows either the error text for its
 * code or a success message.
 */
using com.game;
using com.net.interfaces;
using System.Collections.Generic;
using Proto;
using PCustomDataType;
using com.game.module.test;

namespace Com.Game.Module.FiveRefine
{
	public class FiveRefineControl:BaseControl<FiveRefineControl>
	{

		protected override void NetListener ()
		{
			AppNet.main.addCMD ("2088", Fun_8_40);
			AppNet.main.addCMD ("2089", Fun_8_41);
			AppNet.main.addCMD ("2090", Fun_8_42);
			AppNet.main.addCMD ("2091", Fun_8_43);
		}

		void Fun_8_40(INetData data)
		{
			DungeonEnergyInfoMsg_8_40 msg = new DungeonEnergyInfoMsg_8_40();
			msg.read(data.GetMemoryStream());
			// The mode's setter caps the value at MaxEnergy and raises UPDATE_ENERGY.
			Singleton<FiveRefineMode>.Instance.CurEnergy = msg.energy;
		}

		void Fun_8_41(INetData data)
		{
			DungeonTrialInfoMsg_8_41 msg = new DungeonTrialInfoMsg_8_41();
			msg.read(data.GetMemoryStream());
			Singleton<FiveRefineMode>.Instance.UpdateRefineInfo(msg.info);
		}

		void Fun_8_42(INetData data)
		{
			DungeonTrialRewardMsg_8_42 msg = new DungeonTrialRewardMsg_8_42();
			msg.read(data.GetMemoryStream());
			// The single trial is merged only after a full list exists. Merging earlier would make
			// this one entry the whole list.
			if (msg.info != null && null != Singleton<FiveRefineMode>.Instance.refineList) {
				var infoList = new List<PTrialInfo>();
				infoList.Add(msg.info);
				Singleton<FiveRefineMode>.Instance.UpdateRefineInfo(infoList);
			}
            // The reward view opens whether or not the trial info was merged.
            Singleton<FiveRefineRewardView>.Instance.OpenView(msg);
		}

		//领取奖励
		void Fun_8_43(INetData data)
		{
			DungeonGetTrialRewardMsg_8_43 msg = new DungeonGetTrialRewardMsg_8_43();
			msg.read(data.GetMemoryStream());
			if (msg.code != 0)
			{
                com.game.Public.Message.ErrorCodeManager.ShowError(msg.code);
			}else{
                com.game.Public.Message.MessageManager.Show(com.game.manager.LanguageManager.GetWord("FiveRefineControl_100"));
            }
		}
	}
}
