using com.game.vo;
using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Sits on a trap's root object beside its BaseControler (the centre controller) and owns the
    /// trap's effect object once it is shown; Dispose takes the effect away.
    /// </summary>
    public class TrapController : MonoBehaviour
    {
        public TrapVo trapVo;
        private BaseControler centerController;
        private GameObject effectObject;

        public void SetCenterController(BaseControler controller)
        {
            centerController = controller;
        }

        public void SetEffectGameObject(GameObject effect)
        {
            effectObject = effect;
        }

        public void Dispose()
        {
            if (effectObject != null)
            {
                Object.Destroy(effectObject);
                effectObject = null;
            }
            centerController = null;
        }
    }
}
