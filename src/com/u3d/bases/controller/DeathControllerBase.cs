using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Plays a role's death: it stops walking and plays the death action.
    /// </summary>
    public class DeathControllerBase : MonoBehaviour
    {
        public ActionControler MeController;

        public virtual void Death()
        {
            MeController.StopWalk(false);
            if (MeController.ACTControler != null)
            {
                MeController.ACTControler.SetState(ActionState.DEATH);
            }
        }
    }
}
