namespace com.game
{
    /// <summary>
    /// Map kinds (SysMapVo.type) by their short names: on bzdzzc maps the task tracker hides.
    /// </summary>
    public enum EnumMapType
    {
        bzdzzc = 7
    }
}
