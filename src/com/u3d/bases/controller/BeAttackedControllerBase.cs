using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Reacts to hits on a role.
    /// </summary>
    public class BeAttackedControllerBase : MonoBehaviour
    {
        public ActionControler meController;
    }
}
