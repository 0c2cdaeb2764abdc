namespace com.game.module.fight.vo
{
    /// <summary>
    /// The kinds of queued action (ActionVo.ActionType).
    /// </summary>
    public class ActionType
    {
        public const string ACTION_NAME_RUN = "run";
        public const string ACTION_NAME_DEATH = "death";
        public const string ACTION_NAME_ATTACK = "attack";
        public const string ACTION_NAME_INJURED = "injured";
    }
}
