using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Moves a role by force (knocked back or up); IsFloating is true while it is in the air.
    /// </summary>
    public class MoveControllerBase : MonoBehaviour
    {
        public bool IsFloating;
    }
}
