/// <summary>
/// The action states the role controllers compare ActionMgr.State with: standing, moving,
/// attacking, hurt and dead are the states of those clips (ActionState); a charmed or parrying
/// role plays no clip of its own and keeps these codes, which no clip has.
/// </summary>
public class ACTState
{
    public const int STATE_IDLE = ActionState.IDLE;
    public const int STATE_MOVE = ActionState.RUN;
    public const int STATE_ATTACK = ActionState.ATTACK1;
    public const int STATE_INJURED = ActionState.HURT1;
    public const int STATE_DEATH = ActionState.DEATH;
    public const int STATE_CHARM = 40;
    public const int STATE_PARRY = 41;
}
