/*
 * Runs a pet trump's talent skill and its passive special effects on the client. Start resolves
 * the talent skill data from the trump's vo, creates the start effects and shows the skill
 * effects. Update then drives the revive countdown and the body-change timeout, and once a second
 * runs the area buff and healing checks. Combat code calls the public hooks (PetAttackOther,
 * PetBeAttack, BloodSucking and the static crit and damage helpers) with a TrumpVo. They read
 * trumpSpecialEffects, a map from effect type to a list of entries whose first item usually
 * carries the arguments and the per-entry state value and effectTime. On synced maps most changes
 * run only for the local player's trump.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using com.game;
using com.game.vo;
using com.u3d.bases.display;
using com.game.data;
using com.game.Public.Hud;
using com.game.consts;
using com.game.module.fight.vo;
using com.game.module.map;
using com.game.module.effect;
using com.u3d.bases.display.character;
using com.u3d.bases.display.controler;
using com.game.module.fight.arpg;
using com.game.module.test;
using com.game.module.battle;
using com.game.manager;
using Com.Game.Module.Buff;
using Com.Game.Module.Role;
using com.game.utils;
using Com.Game.Module.Copy;

namespace com.u3d.bases.controller
{
	/// <summary>
	/// Start reads the trump vo through MeController, so MeController must be assigned before Start
	/// runs.
	/// </summary>
	public class TrumpTalentSkillController : MonoBehaviour
	{
		public float LastAttackTime;
		public ActionControler MeController;
		private PlayerDisplay _masterDisplay;
		private PlayerVo _masterVo;
		private TrumpVo _trumpVo;
		private SysSkillBaseVo _talentSkillVo;
		private SysSkillActionVo _talentSkillActionVo;
		/// <summary>
		/// When true, UseTalentSkill2 puts the trump straight at the master instead of animating
		/// the flight from the skill button.
		/// </summary>
		private bool isAutoUse = false;
		/// <summary>
		/// Set by UseTalentSkill2 and cleared by FlyEnd, so it is true while the trump is on its
		/// way to the master.
		/// </summary>
		private bool isFlying = false;
		/// <summary>
		/// Follow effects created in Start and filled in by LoadEffect; OnDestroy clears each of
		/// them.
		/// </summary>
		private List<EffectControler> effects;
		/// <summary>
		/// Total revive duration in seconds, used as the denominator of the countdown fraction; 0
		/// disables DoReliveLogic.
		/// </summary>
		public float reliveTime = 1;
		/// <summary>
		/// Time.time at which a pending revive completes; 0 means no revive is pending.
		/// </summary>
		public float reliveEndTime = 0;
		/// <summary>
		/// Time of the last once-per-second check in Update.
		/// </summary>
		float lastCheck = 0;
		private int index = 0;
		List<int> methods = null;
		/// <summary>
		/// Enemies that got the effect 17 buff from this trump, kept so the buff can be removed
		/// again once they leave range.
		/// </summary>
		List<ActionDisplay> reduceAttackTargets = new List<ActionDisplay>();
		
		//技能变身
		private bool _isChangeBody = false;
		/// <summary>
		/// Time.time at which a changed body reverts; Update compares it with the clock, and
		/// ChangeBodyCallback passes the time left to the battle UI.
		/// </summary>
		private float bodyChangeEndtime = 0f;
		/// <summary>
		/// True while the local player's new model is loading after a body swap; DoMyChangeBody
		/// does nothing until ChangeBodyCallback clears it.
		/// </summary>
		public bool isChangeingBody = false;
		/// <summary>
		/// The master's model and mapping urls saved when changing body, and written back when
		/// changing back.
		/// </summary>
		private string _orgClothUrl = string.Empty;
		private string _orgMapping = string.Empty;
		
		//纯粹为了让弹道移动稍微自然一点的变量
		private bool move = false;
		/// <summary>
		/// Shoot flies toward targetPos and scales its tilt by the remaining fraction of
		/// distanceToTarget. Speed starts at speedMax, drops each frame and never goes below
		/// speedMin.
		/// </summary>
		private Vector3 targetPos = new Vector3();
		private float distanceToTarget = 0f;
		private float speed = 150f;
		private float speedMin = 80f;
		private float speedMax = 400f;
		private float speedDelta = 35f;

		/// <summary>
		/// Counter shared by every instance that hands out ids for follow clones, starting at 1.
		/// </summary>
		private static uint minFollowId = 1;
		public void Start()
		{
			_trumpVo = MeController.GetMeVoByType<TrumpVo>();
			_talentSkillVo = BaseDataMgr.instance.GetSysSkillBaseVo(_trumpVo.talentSkill);
			// _talentSkillActionVo stays null when the talent skill id has no base data;
			// UseTalentSkill returns early in that case because _talentSkillVo is null.
			if (_talentSkillVo != null)
			{
				_talentSkillActionVo = BaseDataMgr.instance.GetSysSkillActionVo(_talentSkillVo.skill_group);
			}
			_masterVo = _trumpVo.MasterVo;
			_masterDisplay = _trumpVo.MasterDisplay;
			effects = new List<EffectControler>();
			//特效效果
			foreach (int effectType in _trumpVo.trumpSpecialEffects.Keys)
			{
				List<Com.Game.Module.Trump.TrumpSpecialEffectVo> vos = _trumpVo.trumpSpecialEffects[effectType];
				for (int i = 0; i < vos.Count; i++)
				{
					if (vos[i].startEffect > 0)
					{
						GameObject petObj = MeController.Me.GoCloth;
						ActionDisplay petAction = MeController.Me as ActionDisplay;
						BoxCollider box = petAction.BoxCollider;
						// The start effect sits at the bottom of the box collider, (center.y -
						// size.y / 2) scaled by the cloth's y scale, plus 0.1. For example,
						// center.y 1, size.y 2 and scale 1 give a height of 0.1.
						float height = (box.center.y - box.size.y / 2) * petAction.GoCloth.transform.localScale.y + 0.1f;
						Vector3 pos = new Vector3(0, height, 0);
						// The effect loads through a callback; LoadEffect stores its controller so
						// OnDestroy can clear it.
						EffectMgr.Instance.CreateMainFollowEffect(vos[i].startEffect.ToString (), petObj, pos, false, null, LoadEffect);
					}
				}
			}
			AddAroundSkillEffect();
		}
		
		void LoadEffect (GameObject obj)
		{
			// A null object, such as a failed load, is skipped, so effects holds only controllers
			// that exist.
			if(null != obj)
			    effects.Add(obj.GetComponent<EffectControler>());
		}

		public void AddAroundSkillEffect()
		{
			// Each special effect entry with a positive skillId has its base and action data
			// looked up and shown through the trump's own skill controller.
			foreach (int effectType in _trumpVo.trumpSpecialEffects.Keys)
			{
				List<Com.Game.Module.Trump.TrumpSpecialEffectVo> vos = _trumpVo.trumpSpecialEffects[effectType];
				for (int i = 0; i < vos.Count; i++)
				{
					if (vos[i].skillId > 0)
					{
						SysSkillBaseVo baseVo = BaseDataMgr.instance.GetSysSkillBaseVo((uint) vos[i].skillId);
						SysSkillActionVo actionVo = BaseDataMgr.instance.GetDataByTypeAndId<SysSkillActionVo>(
							typeof (SysSkillActionVo).Name, baseVo.skill_group);
						MeController.SkillController.ShowSkillEffect(actionVo, baseVo);
					}
				}
			}
		}

		public static uint GetMinFollowId()
		{
			// Post-increment returns the current value and then advances it, so callers get 1, 2,
			// 3 and so on across all controllers.
			return minFollowId++;
		}

		public bool CheckCanUseTalentSkill(bool bAuto)
		{
			//无cd
			return true;
		}
		
		public void Update()
		{
			// When the changed body expires, reverting waits until the master is standing or
			// walking, or has no display or controller. Otherwise a half-AI master has half-AI
			// switched off, and the revert is tried again on the next frame.
			if(_isChangeBody && bodyChangeEndtime <= Time.time)
            {
			    if(_masterDisplay == null || _masterDisplay.Controller == null || _masterDisplay.Controller.ACTControler.State == 1 || _masterDisplay.Controller.ACTControler.State == 0 || _masterDisplay.Controller.ACTControler.State == 11) //1,0站立，11走路，
			    {
			        DoMyChangeBody();
			    }
			    else
			    {
			        MeAiController aiController = _masterDisplay.Controller.AiController as MeAiController;
			        if (aiController != null && aiController.isHalfAi)
			        {
			            aiController.SetHalfAi2(false);
			        }
			    }
            }
			
			// A dead trump only runs the revive logic, so the periodic range and healing checks
			// pause until it revives.
			if (_trumpVo.CurHp <= 0)
			{
				DoReliveLogic();
				return;
			}
			// lastCheck starts at 0, so the first batch of checks runs once Time.time reaches 1
			// second, and then once a second after that.
			if (Time.time - lastCheck >= 1f)
			{
				lastCheck = Time.time;
				CheckScopeReduceAttack();
				CheckInternalAddHp();
				CheckInternalAddMasterHp();
				CheckInternalAddPetMasterHp();
			}
		}

		void DoReliveLogic()
		{
			// Revive needs a pending end time, a map that allows revive and a living master; while
			// the master is dead the countdown does not advance the UI or finish.
			if (reliveEndTime > 0 && reliveTime > 0 && _masterVo.CurHp > 0)
			{
				if (Time.time >= reliveEndTime)
				{
					// On completion the trump returns to idle at full hp, gets its shadow back and
					// is registered again as the master's pet display.
					MeController.ACTControler.SetImmediately("idel");
					TrumpVo vo = MeController.GetMeVoByType<TrumpVo>();
					vo.CurHp = vo.Hp;
					MeController.Me.ShowFootShadow(true);
					_masterDisplay.PetDisplay = MeController.GetMeByType<PetDisplay>();
					// Only the local player's trump hides the dead panel, plays the revive effect
					// and tells the server about the revive and the hp change.
					if (_masterVo.Id == MeVo.instance.Id)
					{
						Singleton<BattleView>.Instance.HidePetDead();
						EffectMgr.Instance.CreateMainEffect("999", MeController.transform.position);	
						Singleton<Com.Game.Module.Trump.TrumpControl>.Instance.PetRelive((uint) vo.Id);
						Singleton<Com.Game.Module.Trump.TrumpControl>.Instance.SendHpChange(vo.CurHp);
					}
					
					// Resetting the end time to 0 stops this branch from running again on the next
					// frame.
					reliveEndTime = 0;
				}
				else
				{
					// Example: reliveTime 5 with 2.3 s left gives the UI the fraction 0.46 and a
					// displayed count of ceil(2.3) = 3.
					float offset = reliveEndTime - Time.time;
					if (_masterVo.Id == MeVo.instance.Id)
					{
						Singleton<BattleView>.Instance.UpdatePetRelive(offset / reliveTime,
							(int) Math.Ceiling(offset));
					}
				}
			}
		}

		public void PetDead()
		{
			// pet_revive comes from the current map data in milliseconds.
			SysMapVo sysMapVo = BaseDataMgr.instance.GetMapVo(MeVo.instance.mapId);
			int reTime = 0;
			// Example: pet_revive 3500 sets the end 3.5 s from now, reliveTime to 3.5 and the
			// shown seconds to 4.
			if (sysMapVo.pet_revive > 0)
			{
				reliveEndTime = Time.time + sysMapVo.pet_revive / 1000f;
				reliveTime = sysMapVo.pet_revive / 1000f;
				reTime = (int) Math.Ceiling(reliveTime);
			}
			else
			{
				// With no revive time on the map, reliveTime 0 keeps DoReliveLogic from running,
				// and ShowPetDead is given 0.
				reliveTime = 0;
			}
			if (_masterVo.Id == MeVo.instance.Id)
			{
				Singleton<BattleView>.Instance.ShowPetDead(reTime);
			}
		}
		
		void CheckScopeReduceAttack()
		{
			// Effect 17 uses intArg1 as a range in thousandths of a world unit, intArg2 as the
			// buff id and intArg3 as the second AddBuff argument.
			if (_trumpVo.trumpSpecialEffects.ContainsKey(17))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[17][0];
				IList<ActionDisplay> ts = GetEnemyDisplay();
				foreach (ActionDisplay display in ts)
				{
					BaseRoleVo derVo = display.GetMeVoByType<BaseRoleVo>();
					if (display.Controller == null || derVo.CurHp == 0 || derVo.isNoBeAttack())
					{
						continue;
					}
					// Example: a distance of 2.5 becomes 2500, so the target stays in range when
					// intArg1 is 3000.
					float dis = Vector3.Distance(transform.position, display.Controller.transform.position);
					if (dis * 1000 > specVo.intArg1)
					{
						continue;
					}
					List<PCustomDataType.PBuff> buff = _trumpVo.MeBuff;
					bool hasBuff = false;
					for (int i = 0; i < buff.Count; i++)
					{
						if (buff[i].id == specVo.intArg2)
						{
							hasBuff = true;
							break;
						}
					}
					if (hasBuff)
					{
						continue;
					}
					// The Contains check keeps each display in the list only once, even though the
					// buff is added again on each pass.
					BuffMode.Instance.AddBuff((uint)specVo.intArg2, (uint)specVo.intArg3, display, false, MeController.Me);
					if (!reduceAttackTargets.Contains(display))
					{
						reduceAttackTargets.Add(display);
					}
				}
				// The loop runs backward so that removing entries during it skips nothing. Targets
				// whose controller is gone are dropped without a buff removal, and those out of
				// range lose the buff.
				for(int i = reduceAttackTargets.Count - 1; i >= 0; i--)
				{
					ActionDisplay display = reduceAttackTargets[i];
					if (display.Controller == null)
					{
						reduceAttackTargets.Remove(display);
						continue;
					}
					float dis = Vector3.Distance(transform.position, display.Controller.transform.position);
					if (dis * 1000 > specVo.intArg1)
					{
						BuffMode.Instance.RemoveBuff((uint)specVo.intArg2, display, false);
						reduceAttackTargets.Remove(display);
					}
				}
			}
		}
		
		void CheckInternalAddHp()
		{
			// Effect 18 heals only a living trump that is below max hp.
			if (_trumpVo.trumpSpecialEffects.ContainsKey(18) && _trumpVo.CurHp > 0 && _trumpVo.CurHp < _trumpVo.Hp)
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[18][0];
				// Healing is throttled by effectTime, the time of the last heal. intArg1 is the
				// interval in milliseconds.
				if (Time.time - specVo.effectTime < specVo.intArg1 / 1000.0f)
				{
					return;
				}
				specVo.effectTime = Time.time;
				int readyAddHp = specVo.intArg3;
				// intArg2 1 makes intArg3 a share of max hp in ten-thousandths. For example, Hp
				// 8000 with intArg3 500 heals ceil(400.0) = 400; any other intArg2 heals intArg3
				// flat.
				if (specVo.intArg2 == 1)
				{
					readyAddHp = (int) Math.Ceiling(_trumpVo.Hp * specVo.intArg3 / 10000.0f);
				}
				// The heal is clamped so CurHp never exceeds Hp.
				if (_trumpVo.CurHp + readyAddHp < _trumpVo.Hp)
				{
					_trumpVo.CurHp += (uint)readyAddHp;
				}
				else
				{
					_trumpVo.CurHp = _trumpVo.Hp;
				}
				Vector3 pos = transform.position;
				// The popup is raised by the box collider height so it appears above the trump's
				// head.
				pos.y = (MeController.Me as PetDisplay).BoxCollider.size.y + pos.y;
				HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_100") + readyAddHp, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
			}
		}
		
		void CheckInternalAddMasterHp()
		{
			// Same interval, amount and clamp rules as effect 18, but effect 30 heals the master
			// and places the popup above the master.
			if (_trumpVo.trumpSpecialEffects.ContainsKey(30) && _masterVo.CurHp > 0 && _masterVo.CurHp < _masterVo.Hp)
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[30][0];
				if (Time.time - specVo.effectTime < specVo.intArg1 / 1000.0f)
				{
					return;
				}
				specVo.effectTime = Time.time;
				int readyAddHp = specVo.intArg3;
				if (specVo.intArg2 == 1)
				{
					readyAddHp = (int) Math.Ceiling(_masterVo.Hp * specVo.intArg3 / 10000.0f);
				}
				if (_masterVo.CurHp + readyAddHp < _masterVo.Hp)
				{
					_masterVo.CurHp += (uint)readyAddHp;
				}
				else
				{
					_masterVo.CurHp = _masterVo.Hp;
				}
				Vector3 pos = _masterDisplay.Controller.transform.position;
				pos.y = _masterDisplay.BoxCollider.size.y + pos.y;
				HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_200") + readyAddHp, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
			}
		}
		
		void CheckInternalAddPetMasterHp()
		{
			if (_trumpVo.trumpSpecialEffects.ContainsKey(31))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[31][0];
				if (Time.time - specVo.effectTime < specVo.intArg1 / 1000.0f)
				{
					return;
				}
				// The timer advances even when neither side needs healing, so the interval
				// restarts on every due tick.
				specVo.effectTime = Time.time;
				// Effect 31 heals the master and the trump on the same tick. Each amount is
				// computed from that side's own max hp when intArg2 is 1.
				if (_masterVo.CurHp > 0 && _masterVo.CurHp < _masterVo.Hp)
				{
					int readyAddHp = specVo.intArg3;
					if (specVo.intArg2 == 1)
					{
						readyAddHp = (int) Math.Ceiling(_masterVo.Hp * specVo.intArg3 / 10000.0f);
					}
					if (_masterVo.CurHp + readyAddHp < _masterVo.Hp)
					{
						_masterVo.CurHp += (uint)readyAddHp;
					}
					else
					{
						_masterVo.CurHp = _masterVo.Hp;
					}
					Vector3 pos = _masterDisplay.Controller.transform.position;
					pos.y = _masterDisplay.BoxCollider.size.y + pos.y;
					HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_300") + readyAddHp, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				}
				if (_trumpVo.CurHp > 0 && _trumpVo.CurHp < _trumpVo.Hp)
				{
					int readyAddHp = specVo.intArg3;
					if (specVo.intArg2 == 1)
					{
						readyAddHp = (int) Math.Ceiling(_trumpVo.Hp * specVo.intArg3 / 10000.0f);
					}
					if (_trumpVo.CurHp + readyAddHp < _trumpVo.Hp)
					{
						_trumpVo.CurHp += (uint)readyAddHp;
					}
					else
					{
						_trumpVo.CurHp = _trumpVo.Hp;
					}
					Vector3 pos = transform.position;
					pos.y = (MeController.Me as PetDisplay).BoxCollider.size.y + pos.y;
					HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_400") + readyAddHp, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				}
			}
		}
		
		void CheckInternalHurt()
		{
			// Effect 28 stores the next allowed time in effectTime, unlike effects 18, 30 and 31,
			// which store the time of the last heal.
			if (_trumpVo.trumpSpecialEffects.ContainsKey(28))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[28][0];
				if (specVo.effectTime > Time.time)
				{
					return;
				}
				// intArg1 is the interval in milliseconds, intArg2 the range in thousandths of a
				// unit and intArg3 the flat damage.
				specVo.effectTime = Time.time + specVo.intArg1 / 1000.0f;
				IList<ActionDisplay> ts = GetEnemyDisplay();
				foreach (ActionDisplay display in ts)
				{
					BaseRoleVo derVo = display.GetMeVoByType<BaseRoleVo>();
					if (display.Controller == null || derVo.CurHp == 0 || derVo.isNoBeAttack())
					{
						continue;
					}
					float dis = Vector3.Distance(transform.position, display.Controller.transform.position);
					if (dis * 1000 > specVo.intArg2)
					{
						continue;
					}
					// Hp is uint, so the damage is clamped at zero instead of subtracted below it.
					if (derVo.CurHp >= specVo.intArg3)
					{
						derVo.CurHp -= (uint)specVo.intArg3;
					}
					else
					{
						derVo.CurHp = 0;
					}
					// A target at zero hp gets a queued death action; any other target gets a
					// damage number and a hit flash.
					if (derVo.CurHp == 0)
					{
						ActionVo vo = new ActionVo();
						vo.ActionType = "death";
						display.Controller.AttackController.AddAttackList(vo, true);
					}
					else
					{
						display.Controller.AiController.AddHudView(false, false, false, specVo.intArg3, (int) derVo.CurHp, ColorConst.Blood);
						display.StartShowModelBeAttackedEffect();
					}
				}
			}
		}

		public bool IsSkillCdReady()
		{
			// Only the first slot of the trump's skill cooldowns is checked; it is ready at zero
			// or below.
			if (MeController.SkillController.LeftCdTimes[0] <= 0)
			{
				return true;
			}
			return false;
		}
		
		public void DoMyChangeBody()
		{
			// Calls are ignored while a local model swap is loading, or while the master has no
			// display or base object.
			if(isChangeingBody)
				return;
			
			if (_masterDisplay == null || _masterDisplay.GoBase == null)
            {
                return;
            }
			
			// Each call toggles between the changed body and the original body.
			_isChangeBody = !_isChangeBody;
			if (_isChangeBody)
			{
				// The first number in spcArg is the duration in milliseconds; for example, "5000"
				// reverts the body 5 seconds later.
				int[] timeArr = StringUtils.GetArrayStringToInt(_talentSkillVo.spcArg);
				//设置变回正常身体时间
				bodyChangeEndtime = Time.time + timeArr[0] / 1000.0f;
				_masterDisplay.ChangedBody = true;
				PlayerVo playerVo = _masterVo;
				_orgClothUrl = playerVo.ClothUrl;
				_orgMapping = playerVo.Mapping;
				playerVo.ClothUrl = "Model/Monster/" + _trumpVo.SysTrump.model + "/Model/BIP.assetbundle";
				playerVo.Mapping = "Model/Monster/" + _trumpVo.SysTrump.model + "/FBX/Materials/" + _trumpVo.SysTrump.trump_res + ".assetbundle";
				// Only the local player gets the load callback and the loading flag; other players
				// get no callback when changing.
				if ((playerVo == com.game.vo.MeVo.instance))
				{
					isChangeingBody = true;
					playerVo.ModelLoadCallBack = ChangeBodyCallback;
				}
				else
				{
					playerVo.ModelLoadCallBack = null;
				}
				// The current world x and z are copied into the vo's X and Y, and walking is
				// stopped, so SetVo rebuilds the model where the master stands.
				playerVo.X = _masterDisplay.Controller.transform.position.x;
				playerVo.Y = _masterDisplay.Controller.transform.position.z;
				(_masterDisplay.Controller as ActionControler).StopWalk(true);
				_masterDisplay.SetVo(playerVo);
			}
			else
			{
				// The revert branch restores the saved urls and rebuilds the model the same way.
				_masterDisplay.ChangedBody = false;
				PlayerVo playerVo = _masterVo;
				playerVo.ClothUrl = _orgClothUrl;
				playerVo.Mapping = _orgMapping;
				if ((playerVo == MeVo.instance))
				{
					isChangeingBody = true;
					playerVo.ModelLoadCallBack = ChangeBodyCallback;
				}
				playerVo.X = _masterDisplay.Controller.transform.position.x;
				playerVo.Y = _masterDisplay.Controller.transform.position.z;
				(_masterDisplay.Controller as ActionControler).StopWalk(true);
				_masterDisplay.SetVo(playerVo);
			}
		}
		
		void ChangeBodyCallback(BaseDisplay player)
		{
			// Runs after the local player's new model loads: it updates the battle UI, clears the
			// loading flag and makes the player findable again.
			Singleton<BattleView>.Instance.MeChangeBody(_masterDisplay.ChangedBody, bodyChangeEndtime - Time.time);
			isChangeingBody = false;
			(player as PlayerDisplay).NoBeFind = false;
			if( (player as PlayerDisplay)  is MeDisplay && BattleMode.Instance.IsHalfAutoSystem ){
				player.Controller.AiController.SetHalfAi(true);
			}
			
			// If the master died during the swap, a zero-delay timer checks again on a later tick
			// and puts the new model into the die state.
			if ((player as PlayerDisplay).GetMeVoByType<PlayerVo>().CurHp <= 0)
			{
				vp_Timer.In(0f, delegate()
				{
					if ((player as PlayerDisplay).GetMeVoByType<PlayerVo>().CurHp <= 0)
					{
						player.Controller.ACTControler.SetImmediately("die");
						player.Controller.Me.ShowFootShadow(false);
					}
				});
			}

			// While a win animation is waiting, a changed body is reverted first. The revert's own
			// callback then reaches the else branch and plays the animation.
			if (AwardControl.Instance.bWaitPlayWinAnim)
			{
				if (_masterDisplay.ChangedBody)
				{
					DoMyChangeBody();
				}
				else
				{
				    vp_Timer.In (0f, AwardControl.Instance.PlayWinAnim);

				}
			}
		}
		public void UseTalentSkill()
		{
			// Nothing happens without a master, without talent data or while the master is dead.
			if(_masterDisplay == null || _masterVo == null || _talentSkillVo == null || _masterVo.CurHp <=0)
			{
				return;
			}
			// spcID picks the effect: 1 changes body, 3 and 4 restore hp and mp after 1 s, 5
			// clears debuffs, 6 heals at once and 34 adds a crystal shield.
			switch (_talentSkillVo.spcID)
			{
			case 1:
				// 医馆模式下不能再使用技能使用变身
				if(!MapControl.Instance.CanChangeBody)
					return;
			
				if (_masterVo == MeVo.instance)
				{
					// Map zoom is scaled by 0.01; for example, a zoom of 120 gives 1.2, and the
					// camera moves in to 1.08 and back over 0.2 s.
					MapControl.Instance.MyCamera.ZoomCamera(MapControl.Instance.CurMapVo.zoom*0.01f * 0.9f, 0.2f);
					vp_Timer.In(0.2f, delegate() {
						MapControl.Instance.MyCamera.ZoomCamera(MapControl.Instance.CurMapVo.zoom*0.01f,0.2f);		
					});
					CameraEffectManager.TweenShakeCamera(0.4f, 0.5f);
				}
				// The body change waits 0.5 s, until the zoom and the shake have played.
				vp_Timer.In(0.5f, DoMyChangeBody);
				break;
			case 3:
				// On maps that need sync, only the local player's trump applies the restore, so
				// the change is not applied twice.
				if (!AppMap.Instance.mapParser.NeedSyn || _masterVo == MeVo.instance)
				{
					vp_Timer.In(1, AddPlayerHp);
				}
				break;
			case 4:
				if (!AppMap.Instance.mapParser.NeedSyn || _masterVo == MeVo.instance)
				{
					vp_Timer.In(1, AddPlayerMp);
				}
				break;
			case 5:
				ClearDebuff();
				break;
			case 6:
				if (!AppMap.Instance.mapParser.NeedSyn || _masterVo == MeVo.instance)
				{
					AddSelfPlayerHp();
				}
				break;
			case 34:
				if (_masterVo == MeVo.instance)
				{
					AddCrystalShield();
				}
				break;
			}
			
			// Four DoSkillBuff calls apply the skill's buffs, two with the trump as target and two
			// with the master, under the same sync rule.
			if (!AppMap.Instance.mapParser.NeedSyn || _masterVo == MeVo.instance)
			{
				DamageCheck.Instance.DoSkillBuff(_talentSkillVo, MeController.GetMeByType<ActionDisplay>(),
					AppMap.Instance.mapParser.NeedSyn, 1, MeController.Me);
				DamageCheck.Instance.DoSkillBuff(_talentSkillVo, MeController.GetMeByType<ActionDisplay>(),
					AppMap.Instance.mapParser.NeedSyn, 4, MeController.Me);
				DamageCheck.Instance.DoSkillBuff(_talentSkillVo, _masterDisplay,
					AppMap.Instance.mapParser.NeedSyn, 3, MeController.Me);
				DamageCheck.Instance.DoSkillBuff(_talentSkillVo, _masterDisplay,
					AppMap.Instance.mapParser.NeedSyn, 4, MeController.Me);
			}
		}
		
		/// <summary>
		/// 主角自动释放战灵技能
		/// </summary>
		public void UseTalentSkill2()
		{
			// Cancels pending "TrumpTalentHide" timers so the trump is not hidden during the
			// flight.
			isFlying = true;
			vp_Timer.CancelAll("TrumpTalentHide");
			//魔动炉座标
			Vector3 btn = BattleView.Instance.btnSkillTrump.gameObject.transform.position;
			btn = MapControl.Instance.MyCamera.UiCamera.WorldToScreenPoint(btn);
            btn = MapControl.Instance.MyCamera.MainCamera.ScreenToWorldPoint(btn);
			
			Vector3 npos = _masterDisplay.GoBase.transform.position;
			// The landing point is 1.6 units above the master's base.
			Vector3 epos = new Vector3(npos.x, npos.y + 1.6f, npos.z);

			MeController.Me.GoBase.transform.position = btn;
			MeController.Me.GoBase.SetActive(true);
			if (isAutoUse)
			{
				MeController.Me.GoBase.transform.position = epos;
				vp_Timer.In(0.2f, FlyEnd);
				return;
			}
			// The starting distance is kept so Shoot can scale the tilt by the remaining fraction;
			// speed starts at speedMax.
			distanceToTarget = Vector3.Distance(btn, epos);
			targetPos = epos;
			move = true;
			speed = speedMax;
			speedDelta = 3.5f;
			StartCoroutine(Shoot());
		}
		
		public void FlyEnd()
		{
			isFlying = false;
			vp_Timer.CancelAll("TrumpTalentHide");
		}

		
		IEnumerator Shoot()
		{
			// Runs once per frame until move is cleared on arrival.
			while (move)
			{
				MeController.Me.GoBase.transform.LookAt(targetPos);

				//rotate X axis when turning up or down
				float angle = Mathf.Min(1, Vector3.Distance(MeController.Me.GoBase.transform.position, targetPos) / distanceToTarget) * 45;
				MeController.Me.GoBase.transform.rotation = MeController.Me.GoBase.transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -1.5f, 1.5f), 0, 0);

				float currentDist = Vector3.Distance(MeController.Me.GoBase.transform.position, targetPos);
				float curY = MeController.Me.GoBase.transform.position.y;

				// 到达后停止飞行
				if (currentDist < 0.5f)
				{
					move = false;
					vp_Timer.In(0.2f, FlyEnd);
				}
				
				// The step is the smaller of speed * deltaTime * 0.98 and the remaining distance,
				// so the trump never passes the target.
				Vector3 newPos = Vector3.forward * Mathf.Min((speed * Time.deltaTime * 0.98f), currentDist);
				MeController.Me.GoBase.transform.Translate(newPos);
				// Rotation is reset after the move, so the look and tilt only steer the
				// translation direction.
				MeController.Me.GoBase.transform.localRotation = Quaternion.identity;

				// Speed falls by 35 per frame. From 400 it reaches 85 after nine frames and is
				// held at 80 from the tenth.
				speed = speed - 35f;
				if (speed < speedMin)
				{
					speed = speedMin;
				}

				yield return null;
			}
		}
		
		void ShowAddFightEnd(float time, float fromAlpha, float toAlpha)
		{
			// Any existing TweenAlpha is destroyed first, so only the new tween drives the
			// object's alpha.
			TweenAlpha tween = MeController.Me.GoBase.GetComponent<TweenAlpha>();
			if (null != tween)
			{
				Destroy(tween);
			}
			tween = MeController.Me.GoBase.gameObject.AddComponent<TweenAlpha>();
			tween.from = fromAlpha;
			tween.to = toAlpha;
			tween.style = UITweener.Style.Once;
			tween.method = UITweener.Method.EaseInOut;
			// When the tween ends, the trump's base object is made active.
			EventDelegate.Add(tween.OnEnd, delegate()
			{
				MeController.Me.GoBase.SetActive(true);
			});
			tween.duration = time;
		}
		
		public void ClearBuff()
		{
			List<ActionDisplay> targetVecs = FindNearestEnemyInMapRange(4);
			foreach (ActionDisplay display in targetVecs)
			{
				
			}
		}

		public void ClearDebuff()
		{
			// The first number in spcArg is passed to RemoveAllBuff together with the all-debuff
			// filter for the master.
			int[] ints = StringUtils.GetArrayStringToInt(_talentSkillVo.spcArg);
			BuffMode.Instance.RemoveAllBuff(_masterDisplay, BuffMode.Instance.BUFF_ALL_DEBUFF, ints[0]);
		}

		void SplitFollow()
		{
			// data_per scales the master's stats in ten-thousandths, and data_fixed is how many
			// clones to place.
			int percent = _talentSkillVo.data_per;
			int num = _talentSkillVo.data_fixed;
			int followEndTime = 0;
			List<Vector3> vecs = GetFollowPoses(num);
			foreach (Vector3 vector3 in vecs)
			{
				PlayerVo follow = new PlayerVo();
				follow.job = _masterVo.job;
				follow.Id = GetMinFollowId();
				follow.Name = _masterVo.Name;
				follow.sex = _masterVo.sex;
				follow.Level = _masterVo.Level;
				follow.WeaponId = _masterVo.WeaponId;
				// Example: a master Hp of 10000 with data_per 3000 gives a clone Hp of 3000, and
				// CurHp starts full.
				follow.FightPoint = (uint)(_masterVo.FightPoint * percent / 10000);
				follow.Hp = (uint) (_masterVo.Hp * percent / 10000);
				follow.CurHp = follow.Hp;
				follow.Mp = (uint) (_masterVo.Mp * percent / 10000);
				follow.CurMp = follow.Mp;
				follow.Att = (uint) (_masterVo.Att * percent / 10000);
				follow.Def = (uint) (_masterVo.Def * percent / 10000);
				follow.Hit = (uint) (_masterVo.Hit * percent / 10000);
				follow.Dodge = _masterVo.Dodge * percent / 10000;
				follow.Crit = (uint) (_masterVo.Crit * percent / 10000);
				follow.Flex =  (uint) (_masterVo.Flex * percent / 10000);
				follow.HurtRe = (uint) (_masterVo.HurtRe * percent / 10000);
				follow.Speed = (uint) (_masterVo.Speed * percent / 10000);
				follow.mapId = AppMap.Instance.mapParser.MapId;
				follow.X = vector3.x;
				follow.Y = vector3.z;
				follow.followMasterId = _masterVo.Id;
				follow.followEndTime = Time.time + followEndTime;
				PlayerMgr.instance.addFollow(follow);
			}
		}

		List<Vector3> GetFollowPoses(int num)
		{
			List<Vector3> result = new List<Vector3>();
			List<Vector3> targetVecs = new List<Vector3>();
			float x = _masterDisplay.GoBase.transform.position.x;
			float z = _masterDisplay.GoBase.transform.position.z;
			// World x and z are truncated to tile indices by the world-to-tile scale; 0.62225395
			// below is its reciprocal, the tile size.
			int row = (int)(x * 1.6070609f);
			int col = (int)(z * 1.6070609f);
			for (int i = -1; i <= 1; i++)
			{
				for (int j = -1; j <= 1; j++)
				{
					if (i == 0 && j == 0)
					{
						continue;
					}
					// Only walkable tiles among the eight neighbours of the master's tile are
					// candidates.
					if (!AppMap.Instance.mapParser.isCanMoveByTile(row + i, col + j))
					{
						continue;
					}
					// A tile is converted back to its centre; for example, row 6 gives (6 + 0.5) *
					// 0.62225395 ≈ 4.04. y is 0.
					x = (row + i + 0.5f) * 0.62225395f;
					z = (col + j + 0.5f) * 0.62225395f;
					targetVecs.Add(new Vector3(x, 0, z));
				}
			}
			// Each point is inserted at a random index up to the list's current length, which
			// shuffles the candidates.
			List<Vector3> targetSort = new List<Vector3>();  
			foreach (Vector3 vec in targetVecs)//循环已知集合  
			{            
				targetSort.Insert(MathUtils.Random(targetSort.Count + 1), vec);  //在有效长度范围内随机插入  
			}
			foreach (Vector3 vector3 in targetSort)
			{
				result.Add(vector3);
				// The list holds at most num positions, and fewer when fewer tiles are walkable.
				// Because the count is checked after the add, a num of 0 or less still returns one
				// position when any exists.
				if (result.Count >= num)
				{
					return result;
				}
			}
			return result;
		}

		List<ActionDisplay> FindNearestEnemyInMapRange(float range)
		{
			// range is given in tiles and converted to world units; for example, 4 tiles give
			// about 2.49 units.
			range = 0.62225395f * range;
			
			Vector3 me = MeController.transform.position;
			List<ActionDisplay> targetVecs = new List<ActionDisplay>();
			IList<ActionDisplay> ts = AppMap.Instance.monsterList.Cast<ActionDisplay>().ToList();
			// When the controller's vo is the local player, the other players join the monsters;
			// otherwise the local player does.
			if (MeController.GetMeVo().Id == AppMap.Instance.me.GetVo().Id)
			{
				foreach (PlayerDisplay display in AppMap.Instance.playerList)
				{
					if (display != AppMap.Instance.me)
					{
						ts.Add(display);
					}
				}
			}
			else
			{
				ts.Add(AppMap.Instance.me);
			}
			foreach (ActionDisplay display in ts)
			{
				if (display.GetMeVoByType<BaseRoleVo>().CurHp == 0)
				{
					continue;	
				}
				// Squared distances are compared with the squared range, so no square root is
				// needed.
				float dis = (display.Controller.transform.position - me).sqrMagnitude;
				if (dis <= range * range)
				{
					targetVecs.Add(display);
				}
			}
			return targetVecs;
		}
		
		void AddPlayerHp()
		{
			if (_masterVo.CurHp <= 0 || _masterDisplay == null || _masterDisplay.GoBase == null) return;
			// Amount = Hp * data_per / 10000 + data_fixed. For example, Hp 20000, data_per 1000
			// and data_fixed 50 give 2050, and the result is clamped to Hp.
			int cutHp =(int)( ((long)_masterVo.Hp * _talentSkillVo.data_per / 10000f) + _talentSkillVo.data_fixed);
			uint newHp =(uint)( _masterVo.CurHp + cutHp);
			_masterVo.CurHp = newHp < _masterVo.Hp ? newHp : _masterVo.Hp;

			ShowMasterAddHp(cutHp, true);

			// Only the first entry of the comma list tar_eff is played, at the master; this needs
			// _talentSkillActionVo to be loaded.
			string[] effStr = StringUtils.GetValueListFromString(_talentSkillActionVo.tar_eff, ',');
			if (effStr != null && effStr.Length > 0)
			{
				Effect effect = new Effect();
				effect.URL = UrlUtils.GetSkillEffectUrl(effStr[0]);
				effect.BasePosition = _masterDisplay.GoBase.transform.position;
				effect.Target = _masterDisplay.GoBase;
				effect.NeedCache = true;
				EffectMgr.Instance.CreateSkillEffect(effect);
			}
		}
		
		//主角回复
		void AddSelfPlayerHp()
		{
			// The master and the trump are healed independently, each only while alive and below
			// max. Each amount uses the same formula on that side's own max hp.
			if (_masterVo.CurHp > 0 && _masterVo.CurHp < _masterVo.Hp && _masterDisplay != null && _masterDisplay.GoBase != null)
			{
				int cutHp = (int)( ((long)_masterVo.Hp * _talentSkillVo.data_per / 10000f) + _talentSkillVo.data_fixed);
				uint newHp =(uint)( _masterVo.CurHp + cutHp);
				_masterVo.CurHp = newHp < _masterVo.Hp ? newHp : _masterVo.Hp;
				
				ShowMasterAddHp(cutHp, true);

				string[] effStr = StringUtils.GetValueListFromString(_talentSkillActionVo.tar_eff, ',');
				if (effStr != null && effStr.Length > 0)
				{
					Effect effect = new Effect();
					effect.URL = UrlUtils.GetSkillEffectUrl(effStr[0]);
					effect.BasePosition = _masterDisplay.GoBase.transform.position;
					effect.Target = _masterDisplay.GoBase;
					effect.NeedCache = true;
					EffectMgr.Instance.CreateSkillEffect(effect);
				}
			}
			// The trump's heal popup uses isMaster false, so it is placed above the pet display.
			if (_trumpVo.CurHp > 0 && _trumpVo.CurHp < _trumpVo.Hp)
			{
				int cutHp = (int)( ((long)_trumpVo.Hp * _talentSkillVo.data_per / 10000f) + _talentSkillVo.data_fixed);
				uint newHp =(uint)( _trumpVo.CurHp + cutHp);
				_trumpVo.CurHp = newHp < _trumpVo.Hp ? newHp : _trumpVo.Hp;
				
				ShowMasterAddHp(cutHp, false);
				PetDisplay display = MeController.GetMeByType<PetDisplay>();
				string[] effStr = StringUtils.GetValueListFromString(_talentSkillActionVo.tar_eff, ',');
				if (effStr != null && effStr.Length > 0)
				{
					Effect effect = new Effect();
					effect.URL = UrlUtils.GetSkillEffectUrl(effStr[0]);
					effect.BasePosition = display.GoBase.transform.position;
					effect.Target = display.GoBase;
					effect.NeedCache = true;
					EffectMgr.Instance.CreateSkillEffect(effect);
				}
			}
		}
		
		void AddCrystalShield()
		{
			// The shield manager returns null when no shield is created, and then nothing is sent.
			CrystalShieldItem item = CrystalShieldMgr.instance.addShield(_masterVo.Id, (uint)_talentSkillVo.id, _masterDisplay.GoBase.transform.position);
			if (item == null)
			{
				return;
			}
			// On synced maps the server gets the shield's skill id, its max hp and the master's
			// tile coordinates, truncated to ushort.
			if (AppMap.Instance.mapParser.NeedSyn)
			{
				ushort x = (ushort)(_masterDisplay.GoBase.transform.position.x * 1.6070609f);
				ushort y = (ushort)(_masterDisplay.GoBase.transform.position.z * 1.6070609f);
				
				Singleton<SkillMode>.Instance.AddCrystalShield(item.skillId, x, y, item.MaxHp);
			}
		}

		void AddPlayerMp()
		{
			if (_masterVo.CurHp <= 0 || _masterDisplay == null || _masterDisplay.GoBase == null) return;
			// Mana uses the same formula as AddPlayerHp on Mp and is clamped to Mp.
			int cutMp = (int)(((long)_masterVo.Mp * _talentSkillVo.data_per / 10000f) + _talentSkillVo.data_fixed);
			uint newMp = (uint)(_masterVo.CurMp + cutMp);
            
			_masterVo.CurMp = newMp < _masterVo.Mp ? newMp : _masterVo.Mp;
			Vector3 pos = _masterDisplay.Controller.transform.position;
			// This popup sits at the master's position without the collider height offset.
			HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_700") + cutMp, ColorConst.FIGHT_FALI, pos, 4, HeadInfoItemType.TypePetTalentMp, 1.4f, 36);

			string[] effStr = StringUtils.GetValueListFromString(_talentSkillActionVo.tar_eff, ',');
			if (effStr != null && effStr.Length > 0)
			{
				Effect effect = new Effect();
				effect.URL = UrlUtils.GetSkillEffectUrl(effStr[0]);
				effect.BasePosition = _masterDisplay.GoBase.transform.position;
				effect.Target = _masterDisplay.GoBase;
				effect.NeedCache=true;
				EffectMgr.Instance.CreateSkillEffect(effect);
			}
		}

		void ShowMasterAddHp(int addHp, bool isMaster = true)
		{
			Vector3 pos;
			// isMaster false places the popup above the trump's pet display instead of the master.
			if (isMaster)
			{
				pos = _masterDisplay.GoBase.gameObject.transform.position;
				pos.y = _masterDisplay.BoxCollider.size.y + pos.y;
			}
			else
			{
				PetDisplay display = MeController.GetMeByType<PetDisplay>();
				pos = display.GoBase.gameObject.transform.position;
				pos.y = display.BoxCollider.size.y + pos.y;
			}
			
			HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_800") + addHp, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
		}

		void ShowTargetEffect()
		{
			// The first tar_eff entry is played from the trump's position, attached to the
			// master's controller object.
			string[] effStr = StringUtils.GetValueListFromString(_talentSkillActionVo.tar_eff, ',');
			if (effStr.Length > 0)
			{
				string effUrl = effStr[0];
				Vector3 pos = MeController.transform.position;
				GameObject parent = _masterDisplay.Controller.gameObject;
				Effect effect = new Effect()
				{
					URL = UrlUtils.GetSkillEffectUrl(effUrl),
					BasePosition = MeController.transform.position,
					Offset = new Vector3(0, 0, 0),
					Target = parent,
					Zoom = 1.0f,
					EulerAngles = new Vector3(0, 0, 0),
					NeedCache = true
				};
				EffectMgr.Instance.CreateSkillEffect(effect);
			}
		}

		void MakePlayerUnBeatable()
		{
			// The popup is placed 1 unit above the trump.
			int time = _talentSkillVo.data_fixed;
			Vector3 pos = MeController.transform.position;
			pos.y = pos.y+ 1f;
			HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_900"), ColorConst.FIGHT_JINGBI, pos, 4,HeadInfoItemType.TypePetTalentUnbeatable, 3, 42);
		}




		//攻击附加buff
		//攻击附加禁魔
		public void PetAttackOther(PetDisplay petDisplay, TrumpVo trumpVo, ActionDisplay enemyDisplay, BaseRoleVo enemyVo)
		{
			// Target 2 selects only the effect 12 entries whose intArg3 is 2.
			AddSpecBuff(enemyDisplay, trumpVo, 2);
			// A player is compared in the same way as in ReduceEnemyMagic, which syncs mana for
			// players.
			if (enemyVo.Type == DisplayType.PLAYER && trumpVo.trumpSpecialEffects.ContainsKey(14))
			{
				ReduceEnemyMagic(trumpVo.trumpSpecialEffects[14][0], enemyDisplay, enemyVo);
			}
			// Each hit raises effect 20's value; CheckCrit fires once it reaches intArg1 and
			// resets it.
			if (trumpVo.trumpSpecialEffects.ContainsKey(20))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[20][0];
				//使用特效属性，记住加1
				specVo.value++;
			}
		}
		
		//被击附加buff
		public void PetBeAttack(PetDisplay petDisplay, TrumpVo trumpVo, ActionDisplay attackDisplay, uint cutHp)
		{
			// Without an attacker none of the reactions run. With one, the counter strike, dodge
			// buff, shield buff and reflect run in that order.
			if (attackDisplay == null)
			{
				return;
			}
			CheckScopeRehurt(petDisplay, trumpVo);
			CheckHurtAddShieldMissBuff(petDisplay, trumpVo, cutHp, attackDisplay);
			CheckHurtAddShieldBuff(petDisplay, trumpVo, cutHp);

			CheckReflectDamage(trumpVo, attackDisplay, cutHp);
		}
		
		public void AddSpecBuff(ActionDisplay display, TrumpVo trumpVo, int target)
		{
			// Effect 12 may hold several entries, and each matching entry rolls on its own.
			if (!trumpVo.trumpSpecialEffects.ContainsKey(12))
			{
				return;
			}
			List<Com.Game.Module.Trump.TrumpSpecialEffectVo> vos = trumpVo.trumpSpecialEffects[12];
			for (int i = 0; i < vos.Count; i++)
			{
				if (vos[i].intArg3 != target)
				{
					continue;
				}
				// intArg1 is the buff id, intArg2 the second AddBuff argument and strArg the popup
				// text.
				if (CheckTrumpRate(vos[i].rate))
				{
					BuffMode.Instance.AddBuff((uint)vos[i].intArg1, (uint)vos[i].intArg2, display, false, MeController.Me);
					Vector3 pos = display.Controller.transform.position;
					pos.y = display.BoxCollider.size.y + pos.y;
					HeadInfoItemManager.Instance.ShowHeadInfo(vos[i].strArg, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				}
			}
		}

		public void BloodSucking(PetDisplay petDisplay, TrumpVo trumpVo, uint cutHp)
		{
			// Effect 13 needs a living trump.
			if (!trumpVo.trumpSpecialEffects.ContainsKey(13) || trumpVo.CurHp <= 0)
			{
				return;
			}
			Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[13][0];
			if (CheckTrumpRate(specVo.rate))
			{
				// Example: cutHp 900 with intArg1 1500 heals ceil(135.0) = 135. A trump already at
				// full hp returns after the roll with no popup.
				uint addAtt = (uint)Math.Ceiling(cutHp * specVo.intArg1 / 10000f);
				if (trumpVo.CurHp >= trumpVo.Hp)
				{
					return;
				}
				if (trumpVo.CurHp + addAtt >= trumpVo.Hp)
				{
					trumpVo.CurHp = trumpVo.Hp;
				}
				else
				{
					trumpVo.CurHp += addAtt;
				}
				Vector3 pos = petDisplay.Controller.transform.position;
				pos.y = petDisplay.BoxCollider.size.y + pos.y;
				HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1000") + addAtt, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
			}
		}

		public void ReduceEnemyMagic(Com.Game.Module.Trump.TrumpSpecialEffectVo specVo, ActionDisplay enemyDisplay, BaseRoleVo enemyVo)
		{
			if (!CheckTrumpRate(specVo.rate))
			{
				return;
			}
			
			// The drain is capped by the enemy's current mana; for example, intArg1 200 against
			// 150 mp drains 150, and a drain of 0 stops here.
			int readyReduceMp = Math.Min(specVo.intArg1, (int) enemyVo.CurMp);
			if (readyReduceMp <= 0)
			{
				return;
			}
			
			enemyVo.CurMp -= (uint)readyReduceMp;

			Vector3 pos = enemyDisplay.Controller.transform.position;
			pos.y = enemyDisplay.BoxCollider.size.y + pos.y;
			HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1100") + readyReduceMp, Color.blue, pos, 4, HeadInfoItemType.TypePetTalentMp, 2, 36);
			// Only a player enemy on a PVP map has the mana loss sent to the server. Everywhere
			// else the change stays local.
			if (enemyVo.Type == DisplayType.PLAYER && AppMap.Instance.mapParser.IsPVPMap)
			{
				SkillMode.Instance.SendChangeOtherMp(enemyVo.Id, (ushort)readyReduceMp);
			}
		}
		
		void CheckScopeRehurt(PetDisplay petDisplay, TrumpVo trumpVo)
		{
			if (!trumpVo.trumpSpecialEffects.ContainsKey(15))
			{
				return;
			}
			Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[15][0];
			// Effect 15 counts hits on the trump; every intArg1-th hit resets the count and
			// strikes.
			specVo.value++;
			if (specVo.value >= specVo.intArg1)
			{
				specVo.value = 0;
				// The first effect id plays at the trump before targets are searched, so it shows
				// even when no enemy is in range.
				if (specVo.effects != null && specVo.effects[0] > 0)
				{
					Effect effect = new Effect();
					effect.URL = UrlUtils.GetMainEffectUrl(specVo.effects[0].ToString());
					effect.AutoDestroy = true;
					effect.BasePosition = transform.position;
					EffectMgr.Instance.CreateSkillEffect(effect);
				}
				IList<ActionDisplay> ts = GetEnemyDisplay();
				List<ActionDisplay> findEnemys = new List<ActionDisplay>();
				foreach (ActionDisplay display in ts)
				{
					BaseRoleVo derVo = display.GetMeVoByType<BaseRoleVo>();
					if (display.Controller == null || derVo.CurHp == 0 || derVo.isNoBeAttack())
					{
						continue;
					}
					// intArg3 is a range in thousandths of a world unit.
					float dis = Vector3.Distance(transform.position, display.Controller.transform.position);
					if (dis * 1000 > specVo.intArg3)
					{
						continue;
					}
					findEnemys.Add(display);
				}
				// With no enemy within intArg3 the count is still reset, and no damage or popup
				// follows.
				if (findEnemys.Count == 0)
				{
					return;
				}
				if (specVo.effects != null && specVo.effects[1] > 0)
				{
					Effect effect = new Effect();
					effect.URL = UrlUtils.GetMainEffectUrl(specVo.effects[1].ToString ());
					effect.Offset = new Vector3(0, 0.55f, 0);
					effect.Target = petDisplay.GoBase;
					effect.Zoom = 1f;
					effect.EulerAngles = Vector3.zero;
					effect.NeedCache = true;
					EffectMgr.Instance.CreateSkillEffect(effect);
				}
				Vector3 pos = petDisplay.Controller.transform.position;
				pos.y = petDisplay.BoxCollider.size.y + pos.y;
				HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1200"), ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				// intArg2 is split evenly and rounded up; for example, 1000 over 3 enemies deals
				// 334 to each.
				int everyAttack = (int) Math.Ceiling(1f * specVo.intArg2 / findEnemys.Count);
				foreach (ActionDisplay display in findEnemys)
				{
					BaseRoleVo derVo = display.GetMeVoByType<BaseRoleVo>();
					if (derVo.CurHp >= everyAttack)
					{
						derVo.CurHp -= (uint)everyAttack;
					}
					else
					{
						derVo.CurHp = 0;
					}
					if (derVo.CurHp == 0)
					{
						ActionVo vo = new ActionVo();
						vo.ActionType = "death";
						display.Controller.AttackController.AddAttackList(vo, true);
					}
					else
					{
						display.StartShowModelBeAttackedEffect();
						display.Controller.AiController.AddHudView(false, false, false, (int)everyAttack, (int) derVo.CurHp, Color.yellow);
					}
				}
			}
		}

		//被击加盾BUFF
		void CheckHurtAddShieldBuff(PetDisplay petDisplay, TrumpVo trumpVo, uint cutHp)
		{
			// Effect 16 needs a living trump.
			if (trumpVo.CurHp <= 0)
			{
				return;
			}
			//被击加盾BUFF
			if (trumpVo.trumpSpecialEffects.ContainsKey(16))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[16][0];
				// On a successful roll the pool is set to intArg3, and the expiry follows the
				// buff's last_val in milliseconds.
				if (CheckTrumpRate(specVo.rate))
				{
					SysBuffVo buffVo = BaseDataMgr.instance.GetSysBuffVo((uint)specVo.intArg1, (uint)specVo.intArg2);
					specVo.value = specVo.intArg3;
					specVo.effectTime = Time.time + buffVo.last_val / 1000.0f;
					BuffMode.Instance.AddBuff((uint)specVo.intArg1, (uint)specVo.intArg2, petDisplay, false, MeController.Me);
					Vector3 pos = petDisplay.Controller.transform.position;
					pos.y = petDisplay.BoxCollider.size.y + pos.y;
					HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1300"), ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypeNormal, 2, 36);
				}
				// While the pool is active, each hit refunds min(pool, cutHp) hp to the trump,
				// capped at Hp. For example, a pool of 500 refunds 300 and then 200 for two hits
				// of 300.
				if (Time.time <= specVo.effectTime)
				{
					if (specVo.value > 0 && cutHp > 0)
					{
						uint cut = (uint) System.Math.Min(specVo.value, cutHp);
						specVo.value -= (int) cut;
						if (trumpVo.CurHp + cut < trumpVo.Hp)
						{
							trumpVo.CurHp += cut;
						}
						else
						{
							trumpVo.CurHp = trumpVo.Hp;
						}
						Vector3 pos = petDisplay.Controller.transform.position;
						pos.y = petDisplay.BoxCollider.size.y + pos.y;
						HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1400") + cut, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentMp, 2, 36);
					}
				}
			}
		}
		
		static void CheckHurtAddShieldMissBuff(PetDisplay petDisplay, TrumpVo trumpVo, uint cutHp, BaseDisplay attackDisplay)
		{
			if (trumpVo.CurHp <= 0)
			{
				return;
			}
			//被击增加闪避BUFF
			if (trumpVo.trumpSpecialEffects.ContainsKey(19))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[19][0];
				// The roll uses the pet's own controller, so that trump's effect 22 bonus applies.
				if (petDisplay.Controller.trumpSkillController.CheckTrumpRate(specVo.rate))
				{
					SysBuffVo buffVo = BaseDataMgr.instance.GetSysBuffVo((uint)specVo.intArg1, (uint)specVo.intArg2);
					// The charges come from intArg3, and the expiry from the buff's last_val in
					// milliseconds. The attacker is passed as the buff source.
					specVo.value = specVo.intArg3;
					specVo.effectTime = Time.time + buffVo.last_val / 1000.0f;
					BuffMode.Instance.AddBuff((uint)specVo.intArg1, (uint)specVo.intArg2, petDisplay, false, attackDisplay);
					Vector3 pos = petDisplay.Controller.transform.position;
					pos.y = petDisplay.BoxCollider.size.y + pos.y;
					HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1500"), ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentMp, 2, 36);
				}
			}
		}

		public static bool CheckHurtAddShieldMiss(TrumpVo trumpVo)
		{
			if (trumpVo.trumpSpecialEffects.ContainsKey(19))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[19][0];
				// While the buff is active and charges remain, each call uses one charge and
				// returns true.
				if (specVo.effectTime >= Time.time && specVo.value > 0)
				{
					specVo.value--;
					
					ActionDisplay display = AppMap.Instance.GetPet(trumpVo.Id.ToString());
					
					// When the last charge is used, buff intArg1 is removed from the pet found by
					// the trump's id.
					if (specVo.value <= 0 && display != null)
					{
						BuffMode.Instance.RemoveBuff((uint)specVo.intArg1, display, false);
					}
					return true;
				}
			}
			return false;
		}

		public static bool CheckCrit(TrumpVo trumpVo)
		{
			//暴击
			//战灵增加暴击和暴击伤害
			if (trumpVo.trumpSpecialEffects.ContainsKey(20))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[20][0];
				// Effect 20's hit counter takes priority. intArg2 is in thousandths, so 1500 gives
				// a ratio of 1.5 with type 2, and the counter resets.
				if (specVo.value >= specVo.intArg1)
				{
					trumpVo.critRatio = specVo.intArg2 / 1000f;
					specVo.value = 0;
					trumpVo.critType = 2;
					return true;
				}
			}
			//战灵被动几率增加主角暴击
			if (trumpVo.trumpSpecialEffects.ContainsKey(21))
			{
				// Otherwise effect 21 rolls and gives the ratio intArg1 / 1000 with type 1.
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[21][0];
				ActionDisplay display = AppMap.Instance.GetPet(trumpVo.Id.ToString());
				if (display.Controller.trumpSkillController.CheckTrumpRate(specVo.rate))
				{
					trumpVo.critRatio = specVo.intArg1 / 1000f;
					trumpVo.critType = 1;
					return true;
				}
			}
			// Without a crit, the type returns to 0 and the ratio to 1; CheckShowCrit reads both.
			trumpVo.critType = 0;
			trumpVo.critRatio = 1;
			return false;
		}
		
		public static bool CheckShowCrit(TrumpVo trumpVo, ActionDisplay enemyDisplay, uint cutHp)
		{
			// The poison damage set by CheckAddDamage is shown once and then cleared.
			if (trumpVo.poisonHurt > 0)
			{
				Vector3 pos = enemyDisplay.Controller.transform.position;
				pos.y = enemyDisplay.BoxCollider.size.y + pos.y;

				HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1600") + trumpVo.poisonHurt, ColorConst.FIGHT_SHENGMING, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				trumpVo.poisonHurt = 0;
			}
			// critType picks the popup text, and it is not reset here; CheckCrit sets it on each
			// call.
			if (trumpVo.critType > 0)
			{
				Vector3 pos = enemyDisplay.Controller.transform.position;
				pos.y = enemyDisplay.BoxCollider.size.y + pos.y;
				if (trumpVo.critType == 1)
				{
					HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1700") + cutHp, ColorConst.FIGHT_BAOJI, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				}
				else
				{
					HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1800") + cutHp, ColorConst.FIGHT_BAOJI, pos, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
				}
				return true;
			}

			return false;
		}
		
		//反伤
		public void CheckReflectDamage(TrumpVo trumpVo, ActionDisplay enemyDisplay, uint cutHp)
		{
			 //非pvp玩家给他人造成伤害时不有反弹伤害
			if (enemyDisplay.NoBeFind && enemyDisplay.Type == DisplayType.MONSTER)
				return;
			
			// All effect 23 entries add up.
			if (trumpVo.trumpSpecialEffects.ContainsKey(23))
			{
				BaseRoleVo derVo = enemyDisplay.GetMeVoByType<BaseRoleVo>();
				if (derVo.CurHp <= 0)
				{
					return;
				}
				uint num = 0;
				for (int i = 0; i < trumpVo.trumpSpecialEffects[23].Count; i++)
				{
					Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[23][i];
					// Example: intArg1 5000 and 2000 with cutHp 1000 give 500 + 200 = 700.
					num += (uint) Math.Ceiling(specVo.intArg1 * cutHp / 10000f);
				}
				if (derVo.CurHp >= num)
				{
					derVo.CurHp -= num;
				}
				else
				{
					derVo.CurHp = 0;
				}
				
				// At zero hp a death action is queued; the damage number and the hit flash are
				// still shown.
				if (derVo.CurHp <= 0)
				{
					ActionVo vo = new ActionVo();
					vo.ActionType = "death";
					derVo.Controller.AttackController.AddAttackList(vo, true);
				}
				derVo.Controller.AiController.AddHudView(false, false, false, (int)num, (int) derVo.CurHp, Color.yellow);
				enemyDisplay.StartShowModelBeAttackedEffect();
			}
		}
		
		//增伤
		public static int CheckAddDamage(TrumpVo trumpVo, BaseRoleVo derVo, int damage)
		{
			// Static, so it takes the trump vo explicitly; poisonHurt is reset on every call so
			// CheckShowCrit never shows an old value.
			int newDamage = damage;
			//增伤
			trumpVo.poisonHurt = 0;
			// Effect 24 scales damage by 1 + intArg1 / 10000; for example, 1000 with 2000 gives
			// 1200.
			if (trumpVo.trumpSpecialEffects.ContainsKey(24))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[24][0];
				newDamage = (int)(damage * (1 + specVo.intArg1 / 10000.0f));
			}
			
			//神兽免疫战灵中毒debuff
			if (trumpVo.trumpSpecialEffects.ContainsKey(25))
			{
				// Monsters with monsterId 910000 are excluded. For others, a successful roll adds
				// intArg1 ten-thousandths of the target's max hp, for example Hp 50000 with 100
				// adds 500.
				if (!(derVo.Type == DisplayType.MONSTER && (derVo as MonsterVo).monsterId == 910000))
				{
					Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = trumpVo.trumpSpecialEffects[25][0];
					PetDisplay display = AppMap.Instance.GetPet(trumpVo.Id.ToString());
					if (display.Controller.trumpSkillController.CheckTrumpRate(specVo.rate))
					{
						trumpVo.poisonHurt = (int)((long)derVo.Hp * specVo.intArg1 / 10000f);
						newDamage += trumpVo.poisonHurt;
					}
				}
			}
			return newDamage;
		}
		
		//增加减益效果抗性
		public int CheckDebuffResistant()
		{
			// Returns effect 26's intArg1, or 0 without it.
			if (_trumpVo.trumpSpecialEffects.ContainsKey(26))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[26][0];
				return specVo.intArg1;
			}
			return 0;
		}
		
		//被击增加攻击
		public void CheckAddAttackByHurt(uint cutHp)
		{
			// Effect 27 turns the size of a hit into an attack bonus.
			if (_trumpVo != null && _trumpVo.trumpSpecialEffects.ContainsKey(27))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[27][0];
				// cutHp / intArg1 is integer steps times intArg2 in ten-thousandths; for example,
				// 2500 / 1000 = 2 steps times 300 = 600. intArg1 must not be 0.
				int newAttByHurt = (int)(cutHp / specVo.intArg1) * (specVo.intArg2);
				if (newAttByHurt != _trumpVo.attackByHurtPer)
				{
					_trumpVo.attackByHurtPer = newAttByHurt;
					// The previous bonus is subtracted first so bonuses do not compound. For
					// example, a raw Att of 1000 at 600 becomes 1000 + ceil(60.0) = 1060.
					int rawAtt = (int)_trumpVo.Att - _trumpVo.attackByHurt;
					//注意计算攻击要让偶数增加比率不震荡，比方说5个点112%上下震荡
					int addAtt = (int)Math.Ceiling(rawAtt * newAttByHurt / 10000f);
					// The popups only appear when the new bonus is larger than the old one.
					int changeAtt = addAtt - _trumpVo.attackByHurt;
					_trumpVo.attackByHurt = addAtt;
					_trumpVo.Att = (uint)(rawAtt + addAtt);

					if (changeAtt > 0)
					{
						Vector3 pos = transform.position;
						pos.y = ((MeController.Me as PetDisplay).BoxCollider.size.y + pos.y);
						HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_1900"), ColorConst.FIGHT_SHENGMING, pos, 4 , HeadInfoItemType.TypePetTalentHp, 2, 36);
						HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("TrumpTalentSkillController_2000") + changeAtt, Color.cyan, pos, 2, HeadInfoItemType.TypePetTalentHp, 2, 36);
					}
				}
			}
		}

		public int CheckAddDestroyShield(int skillId)
		{
			// Effect 29 applies only when skillId is the first learned skill.
			if (_trumpVo.trumpSpecialEffects.ContainsKey(29)
			    && MeController.SkillController.LearnedSkillList.Count > 0
			    && MeController.SkillController.LearnedSkillList[0] == skillId)
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[29][0];
				return specVo.intArg1;
			}
			return 0;
		}

		public IList<ActionDisplay> GetEnemyDisplay()
		{
			IList<ActionDisplay> ts = null;
			// For the local master, enemies are other players of a different fightCamp with their
			// pets, plus monsters whose camp is not 1 and that are not transparent.
			if (_masterVo.Id == MeVo.instance.Id)
			{
				ts = new List<ActionDisplay>();
				foreach (PlayerDisplay display in AppMap.Instance.playerList)
				{
					if (display != AppMap.Instance.me
					    && display.GetMeVoByType<PlayerVo>().fightCamp != _masterVo.fightCamp)
					{
						ts.Add(display);
						if (display.PetDisplay != null)
						{
							ts.Add(display.PetDisplay);
						}
					}
				}
				foreach (MonsterDisplay display in AppMap.Instance.monsterList)
				{
					if (display.MonsterVo.camp != 1 && !display.isTransparent)
					{
						ts.Add(display);
					}
				}
			}
			else
			{
				// For other masters, all monsters count, plus the local player and pet when their
				// fightCamp differs; a new list is built on each call.
				ts = AppMap.Instance.monsterList.Cast<ActionDisplay>().ToList();
				if (MeVo.instance.fightCamp != _masterVo.fightCamp)
				{
					ts.Add(AppMap.Instance.me);
					if (AppMap.Instance.me.PetDisplay != null)
					{
						ts.Add(AppMap.Instance.me.PetDisplay);
					}
				}
			}
			return ts;
		}
		
		public bool CheckTrumpRate(int rate)
		{
			// Effect 22 raises every rate, and the roll succeeds below the combined rate; for
			// example, 3000 + 500 passes when the roll is under 3500.
			int checkNum = MathUtils.Random();
			if (_trumpVo.trumpSpecialEffects.ContainsKey(22))
			{
				Com.Game.Module.Trump.TrumpSpecialEffectVo specVo = _trumpVo.trumpSpecialEffects[22][0];
				rate += specVo.rate;
			}
			return checkNum < rate;
		}

		public void OnDestroy()
		{
			// Clears every loaded effect controller and then empties the list.
			if(null != effects)
			{
				for(int i = 0; i < effects.Count; ++i)
				{
					if(null != effects[i])
						effects[i].Clear();
				}
				effects.Clear();
			}
		}
	}
}
