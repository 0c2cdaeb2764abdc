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
    }
}
