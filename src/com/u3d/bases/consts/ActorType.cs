namespace com.u3d.bases.consts
{
    /// <summary>
    /// Who a fight message names on the wire (the actor type of 13.14): a monster, a player or a pet.
    /// </summary>
    public enum ActorType
    {
        GENERAL_ROLE = 1,
        PLAYER = 2,
        TRUMP = 3
    }
}
