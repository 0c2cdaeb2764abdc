using System.Collections.Generic;
using com.game.module.fight.vo;
using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Plays the attacks queued for a role.
    /// </summary>
    public class AttackControllerBase : MonoBehaviour
    {
        public ActionControler MeController;
        /// <summary>The actions waiting to play, first to play first, and the one playing.</summary>
        public List<ActionVo> AttackList = new List<ActionVo>();
        public ActionVo CurVo;

        /// <summary>Queues vo; a death, or isPush, replaces what waits.</summary>
        public virtual void AddAttackList(ActionVo vo, bool isPush = false)
        {
            if (AttackList == null)
            {
                AttackList = new List<ActionVo>();
            }
            if (isPush || vo.ActionType == "death")
            {
                AttackList.Clear();
            }
            AttackList.Add(vo);
        }

        /// <summary>Plays a queued death (the fight's other actions come from the server): the role dies.</summary>
        protected virtual void Update()
        {
            if (AttackList.Count > 0 && AttackList[0].ActionType == ActionType.ACTION_NAME_DEATH)
            {
                AttackList.Clear();
                MeController.DoDeath();
            }
        }

        /// <summary>The role's death, once the actions before it are done.</summary>
        protected void Death()
        {
            MeController.DoDeath();
        }
    }
}
