using com.game.vo;
using UnityEngine;

namespace com.u3d.bases.display.character
{
    /// <summary>
    /// A pet following its master, with its speech bubble and health bar over it; or, made by
    /// CreatePet, a pet's model shown in a screen.
    /// </summary>
    public class PetDisplay : ActionDisplay
    {
        private GameObject speakView;
        private GameObject healthView;
        private bool disposed;

        /// <summary>The pet's model, by its config row's model id.</summary>
        protected override string ModelUrl
        {
            get
            {
                TrumpVo vo = Vo as TrumpVo;
                return vo == null || vo.SysTrump == null ? base.ModelUrl : "Model/Pet/pet_" + vo.SysTrump.model + ".assetbundle";
            }
        }

        /// <summary>
        /// A display of vo's model for a screen, not put on the map. The model comes in the next
        /// frame, as a load does, and then vo's ModelLoadCallBack runs; the caller places it there.
        /// </summary>
        public static PetDisplay CreatePet(TrumpVo vo)
        {
            PetDisplay pet = new PetDisplay();
            vp_Timer.In(0f, delegate
            {
                if (!pet.disposed)
                {
                    pet.SetVo(vo);
                }
            });
            return pet;
        }

        public void InitSpeakView(GameObject view)
        {
            speakView = view;
            speakView.SetActive(false);
        }

        public void InitHealthView(GameObject view)
        {
            healthView = view;
        }

        protected override void AddScript(GameObject go)
        {
            BoxCollider = GoCloth.GetComponent<BoxCollider>();
        }

        public override void Dispose()
        {
            disposed = true;
            base.Dispose();
        }
    }
}
