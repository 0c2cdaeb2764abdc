using com.game;
using com.game.Public.Hud;
using com.game.vo;
using com.u3d.bases.display;
using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Decides what a role does on its own.
    /// </summary>
    public class AiControllerBase : MonoBehaviour
    {
        public ActionControler MeController;

        /// <summary>Turns half-auto fighting on or off; only the local player's AI has it.</summary>
        public virtual void SetHalfAi(bool value)
        {
        }

        /// <summary>
        /// Shows a hit over the role: "miss" when missed, else the damage taken (in color), and the
        /// role's health bar shows curHp.
        /// </summary>
        public void AddHudView(bool isCrit, bool isMiss, bool isBlock, int damage, int curHp, Color color)
        {
            if (MeController == null || MeController.Me == null)
            {
                return;
            }
            BaseRoleVo vo = MeController.GetMeVo();
            Vector3 pos = MeController.transform.position;
            if (MeController.Me.BoxCollider != null)
            {
                pos.y += MeController.Me.BoxCollider.size.y;
            }
            string text = isMiss ? "miss" : "-" + damage;
            HeadInfoItemManager.Instance.ShowHeadInfo(text, color, pos, 4, HeadInfoItemType.TypeNormal, isCrit ? 2f : 1.4f, isCrit ? 42 : 36);
            if (MeController.GoHealth != null && vo != null)
            {
                MeController.GoHealth.GetComponent<UILabel>().text = curHp + "/" + vo.Hp;
            }
        }

        /// <summary>Turns the role's fighting by itself on or off; off also stops it where it stands.</summary>
        public void SetAi(bool value)
        {
            SetHalfAi(value);
            if (!value && MeController != null)
            {
                MeController.StopWalk(false);
            }
        }

        /// <summary>The role's own data, for its AI.</summary>
        public BaseRoleVo BaseRoleVo;

        /// <summary>The role that charmed this one (BaseRoleVo.CharmTargetID, of kind CharmTargetType), or null when it is not on the map.</summary>
        protected ActionDisplay GetCharmTarget()
        {
            string id = BaseRoleVo.CharmTargetID.ToString();
            switch (BaseRoleVo.CharmTargetType)
            {
                case DisplayType.PLAYER:
                    return AppMap.Instance.GetPlayer(id);
                case DisplayType.MONSTER:
                    return AppMap.Instance.GetMonster(id);
                case DisplayType.PET:
                    return AppMap.Instance.GetPet(id);
            }
            return null;
        }
    }
}
