namespace com.game.module.test
{
    /// <summary>
    /// Where a view belongs: a window of the city (the main town) or any other view.
    /// </summary>
    public enum ViewType
    {
        NormalView,
        CityView
    }
}
