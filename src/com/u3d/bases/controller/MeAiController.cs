namespace com.u3d.bases.controller
{
    /// <summary>
    /// The local player's own AI. With half-auto on (isHalfAi) the role fights by itself; SetHalfAi2
    /// turns it off for a moment and stops the role, so that it comes back to standing (a pet's
    /// transform waits for that), without touching the player's half-auto setting.
    /// </summary>
    public class MeAiController : AiControllerBase
    {
        public bool isHalfAi;

        public override void SetHalfAi(bool value)
        {
            isHalfAi = value;
        }

        public void SetHalfAi2(bool value)
        {
            isHalfAi = value;
            if (!value && MeController != null)
            {
                MeController.StopWalk(false);
            }
        }
    }
}
