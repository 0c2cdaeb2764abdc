using System.Collections.Generic;
using com.game;
using com.game.data;
using com.game.manager;
using com.game.module.effect;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using com.u3d.bases.display.controler;
using Com.Game.Module.Role;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// A role's skills. moveAngle is the facing that skills aim by, kept as the role turns.
    /// </summary>
    public class SkillController : MonoBehaviour
    {
        public ActionControler MeController;
        public float moveAngle;

        /// <summary>The skill ids the role has, by slot (0: none), and the seconds left of each slot's cool-down.</summary>
        public List<uint> LearnedSkillList = new List<uint>();
        public List<float> LeftCdTimes = new List<float>();

        public void Init()
        {
            moveAngle = transform.rotation.eulerAngles.y;
        }

        /// <summary>Shows the effects of a skill's action (its tar_eff) on this role, following it.</summary>
        public void ShowSkillEffect(SysSkillActionVo actionVo, SysSkillBaseVo baseVo)
        {
            if (actionVo == null)
            {
                return;
            }
            foreach (string id in StringUtils.GetValueListFromString(actionVo.tar_eff, ','))
            {
                Effect effect = new Effect();
                effect.URL = UrlUtils.GetSkillEffectUrl(id);
                effect.Target = gameObject;
                effect.BasePosition = transform.position;
                EffectMgr.Instance.CreateSkillEffect(effect);
            }
        }

        private void Update()
        {
            for (int i = 0; i < LeftCdTimes.Count; i++)
            {
                LeftCdTimes[i] = Mathf.Max(0f, LeftCdTimes[i] - Time.deltaTime);
            }
        }

        /// <summary>True when the skill of slot index is out of its cool-down.</summary>
        public bool IsSkillCdReady(int index)
        {
            return LeftCdTimes[index] <= 0f;
        }

        /// <summary>
        /// Uses the skill of slot index when its cool-down is over: the cool-down (the skill's cd,
        /// in ms) starts, the role plays its attack and stands again once that is played, and the
        /// server is asked to apply the skill (SkillMode.SendUseSkill), which answers with its hits.
        /// </summary>
        public void RequestUseSkill(int index)
        {
            SysSkillBaseVo skillVo = BaseDataMgr.instance.GetSysSkillBaseVo(LearnedSkillList[index]);
            if (skillVo == null || !IsSkillCdReady(index))
            {
                return;
            }
            LeftCdTimes[index] = skillVo.cd / 1000f;
            ActionMgr action = MeController.ACTControler;
            action.SetState(ActionState.ATTACK);
            vp_Timer.In(action.getAnimationLength(ActionState.ATTACK), delegate()
            {
                if (action != null && action.State == ActionState.ATTACK)
                {
                    action.SetState(ActionState.STAND);
                }
            });
            Vector3 pos = transform.position;
            Singleton<SkillMode>.Instance.SendUseSkill(SkillControl.ActorTypeOf(MeController.Me), MeController.GetMeVo().Id,
                (uint)skillVo.id, (ushort)(pos.x * 100f), (ushort)(pos.z * 100f));
        }

        /// <summary>
        /// The roles this role fights, added to list (a new one when null): for a monster the
        /// players and their pets; for a player, or a pet by its master, the players of another
        /// camp with their pets and the monsters not on the players' side (camp 1), those that
        /// cannot be seen now (isTransparent) only withHidden.
        /// </summary>
        public IList<ActionDisplay> GetEnemyDisplay(List<ActionDisplay> list, bool withHidden)
        {
            list = list ?? new List<ActionDisplay>();
            BaseRoleVo vo = MeController.GetMeVo();
            PlayerVo side = vo is TrumpVo ? ((TrumpVo)vo).MasterVo : vo as PlayerVo;
            foreach (PlayerDisplay player in AppMap.Instance.playerList)
            {
                if (side == null || (player.GetVo() != side && player.GetMeVoByType<PlayerVo>().fightCamp != side.fightCamp))
                {
                    list.Add(player);
                    if (player.PetDisplay != null)
                    {
                        list.Add(player.PetDisplay);
                    }
                }
            }
            if (side != null)
            {
                foreach (MonsterDisplay monster in AppMap.Instance.monsterList)
                {
                    if (monster.MonsterVo.camp != 1 && (withHidden || !monster.isTransparent))
                    {
                        list.Add(monster);
                    }
                }
            }
            return list;
        }
    }
}
