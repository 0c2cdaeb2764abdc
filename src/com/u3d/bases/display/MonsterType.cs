namespace com.u3d.bases.display
{
    /// <summary>
    /// Kinds of monster display that are not on the map (a DisplayVo.Type beside DisplayType):
    /// DIS_Refine, a five-element trial stage's monster shown in its screen.
    /// </summary>
    public enum MonsterType
    {
        DIS_Refine = 401
    }
}
