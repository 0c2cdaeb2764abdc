namespace com.game.Public.Hud
{
    /// <summary>
    /// The kinds of floating text over a role.
    /// </summary>
    public enum HeadInfoItemType
    {
        TypeNormal,
        TypePetTalentHp,
        TypePetTalentMp,
        TypePetTalentUnbeatable
    }
}
