namespace com.game.module.fight.vo
{
    /// <summary>
    /// Damage dealt to a role that waits for its hit action to show.
    /// </summary>
    public class CacheDamageVo
    {
    }
}
