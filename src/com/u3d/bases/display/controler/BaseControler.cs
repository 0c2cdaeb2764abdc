using com.u3d.bases.controller;
using UnityEngine;

namespace com.u3d.bases.display.controler
{
    /// <summary>
    /// The component on a role's root object that holds its parts: the display it drives (Me), the
    /// animation player (ACTControler) and the skill, move, attack, hit, death and AI controllers.
    /// Each frame it moves the role, then renders what the move changed.
    /// </summary>
    public class BaseControler : MonoBehaviour
    {
        public BaseDisplay Me;
        public ActionMgr ACTControler;
        public SkillController SkillController;
        public MoveControllerBase MoveController;
        public AttackControllerBase AttackController;
        public ActionEventController ActionEventController;
        public BeAttackedControllerBase BeAttackedController;
        public DeathControllerBase DeathController;
        public AiControllerBase AiController;
        /// <summary>A pet's talent and special effects (pets only).</summary>
        public TrumpTalentSkillController trumpSkillController;
        /// <summary>The name label above the role, its speech bubble and its health bar.</summary>
        public GameObject GoName;
        public GameObject GoBossMsg;
        public GameObject GoHealth;

        protected float curAlpha = 1f;

        public T GetMeByType<T>() where T : BaseDisplay
        {
            return Me as T;
        }

        public virtual void MoveTo(float x, float y, MoveEndCallback callback = null, bool isLookAt = false)
        {
        }

        /// <summary>Shows or hides the effect of a buff on this role.</summary>
        public void SetBuffEffect(uint buffId, bool show)
        {
            Transform effect = transform.Find("buff_" + buffId);
            if (show && effect == null)
            {
                GameObject go = new GameObject("buff_" + buffId);
                go.transform.SetParent(transform, false);
            }
            else if (!show && effect != null)
            {
                // At once, so that the buff put back in the same frame gets its mark again.
                Object.DestroyImmediate(effect.gameObject);
            }
        }

        public void DoDeath()
        {
            if (DeathController != null)
            {
                DeathController.Death();
            }
        }

        public virtual void Dispose()
        {
            Me = null;
            ACTControler = null;
        }

        protected virtual void Move()
        {
        }

        protected virtual void Render()
        {
        }

        private void Update()
        {
            if (Me == null)
            {
                return;
            }
            Move();
            Render();
        }
    }
}
