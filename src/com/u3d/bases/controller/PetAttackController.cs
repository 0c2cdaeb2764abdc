/*
 * Runs a queue of ActionVo entries for a pet. AddAttackList filters and enqueues them. Update pops
 * the head when it is a death or the pet is idle or moving, then performs a move, a death, or an
 * attack with skill slot 0. A queued death outranks everything: it clears the queue, blocks later
 * adds, and still takes effect while the pet is injured or parrying.
 */
using System.Collections.Generic;
using UnityEngine;
using com.game;
using com.game.module.fight.vo;
using com.game.module.map;
using com.game.vo;
using com.u3d.bases.display.character;
using Com.Game.Module.Arena;
using Com.Game.Module.Adventure;
using com.game.module.test;

namespace com.u3d.bases.controller
{
public class PetAttackController : AttackControllerBase
{
    public PetAttackController() : base()
    {

    }

    void Update()
    {
        if (AttackList.Count > 0)
        {
            if (AttackList[0].ActionType == "death" || MeController.ACTControler.State == ACTState.STATE_IDLE || MeController.ACTControler.State == ACTState.STATE_MOVE)
            {

                CurVo = AttackList[0];
                AttackList.RemoveAt(0);

                switch (CurVo.ActionType)
                {
                    case ActionType.ACTION_NAME_RUN:
                        MeController.MoveTo(CurVo.RunDestination.x, CurVo.RunDestination.y,null, false);
                        break;
                    case ActionType.ACTION_NAME_DEATH:
                        MeController.DoDeath();
						// A death notifies the arena control, and on team boss adventure maps also
						// the adventure control.
						Singleton<ArenaControl>.Instance.OnePetDeath(MeController.Me as PetDisplay);
                        if (AppMap.Instance.mapParser.MapVo.type == (int)MapType.MAP_ADVENTURE && AppMap.Instance.mapParser.MapVo.subtype == (int)MapAdventureType.BOSS_TEAM)
                            Singleton<AdventureControl>.Instance.OnePetDeath(MeController.Me as PetDisplay);
                        break;
                    case ActionType.ACTION_NAME_ATTACK://普通攻击
                        // Turns the pet left or right only when a target x was given; an x of zero
                        // leaves facing unchanged.
                        if (System.Math.Abs(CurVo.TargetPoint.x) > 0)
                        {
                            int targetDire = CurVo.TargetPoint.x < MeController.Me.GoBase.transform.position.x ? DireEnum.Left : DireEnum.Right;
                            MeController.Me.ChangeDire(targetDire);
                        }
                        MeController.SkillController.RequestUseSkill(0);
                        break;
                }
            }
        }

        if (AttackList.Count > 0)
        {
            // Injured or parrying with a death at the head: clear the queue and die at once,
            // without waiting to become idle.
            if (MeController.ACTControler.State == ACTState.STATE_INJURED || MeController.ACTControler.State == ACTState.STATE_PARRY)
            {
                CurVo = AttackList[0];
                if (CurVo.ActionType == ActionType.ACTION_NAME_DEATH)
                {
                    AttackList.Clear();
                    MeController.DoDeath();
                }
            }
        }

        // Already in the death state with a death still queued: clear the queue and run Death
        // after 0.3 seconds.
        if (AttackList.Count > 0 && MeController.ACTControler.State == ACTState.STATE_DEATH)
        {
            CurVo = AttackList[0];
            if (CurVo.ActionType == ActionType.ACTION_NAME_DEATH)
            {
                AttackList.Clear();
                Invoke("Death", 0.3f);
            }
        }
       

    }

    /// <summary>
    /// Drops non-death actions once HP is zero or less, and drops everything once a death heads the
    /// queue. Injured actions are ignored while the pet attacks. isPush replaces the queue and the
    /// current action; otherwise the action is kept only when the pet is idle or moving.
    /// </summary>
    public override void AddAttackList(ActionVo vo, bool isPush = false)
    {
        TrumpVo trumpVo = MeController.Me.GetVo() as TrumpVo;
        if (trumpVo != null && trumpVo.CurHp <= 0 && vo.ActionType != ActionType.ACTION_NAME_DEATH)
        {
            return;
        }
        if (this.AttackList == null)
        {
            this.AttackList = new List<ActionVo>();
        }

        if (AttackList.Count > 0 && AttackList[0].ActionType == ActionType.ACTION_NAME_DEATH) return;

        //  死亡清除所有动作数据
        if (vo.ActionType == ActionType.ACTION_NAME_DEATH)
        {
            AttackList.Clear();
            AttackList.Add(vo);
            return;
        }

        if (MeController.ACTControler.State == ACTState.STATE_ATTACK && vo.ActionType == ActionType.ACTION_NAME_INJURED)
        {
            return;
        }

        if (isPush == true)
        {
            CurVo = null;
            AttackList.Clear();
            AttackList.Add(vo);
            return;
        }

        if (MeController.ACTControler.State == ACTState.STATE_IDLE || MeController.ACTControler.State == ACTState.STATE_MOVE)
        {
            AttackList.Add(vo);
        }
    }
}
}
