using UnityEngine;

namespace com.u3d.bases.display.character
{
    /// <summary>
    /// A pet following its master, with its speech bubble and health bar over it.
    /// </summary>
    public class PetDisplay : ActionDisplay
    {
        private GameObject speakView;
        private GameObject healthView;

        public void InitSpeakView(GameObject view)
        {
            speakView = view;
            speakView.SetActive(false);
        }

        public void InitHealthView(GameObject view)
        {
            healthView = view;
        }
    }
}
