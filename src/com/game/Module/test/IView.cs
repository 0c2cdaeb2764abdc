namespace com.game.module.test
{
    /// <summary>
    /// What a tab or the view manager needs of any view.
    /// </summary>
    public interface IView
    {
        bool IsOpened { get; }
        ViewLayer layerType { get; }
        void OpenView();
        void CloseView();
        void Update();
    }
}
