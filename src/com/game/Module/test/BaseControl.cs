namespace com.game.module.test
{
    /// <summary>
    /// A module's network side. Its NetListener registers the reply handlers once, when the control
    /// is created.
    /// </summary>
    public class BaseControl<T> : Singleton<T> where T : new()
    {
        public BaseControl()
        {
            NetListener();
        }

        protected virtual void NetListener()
        {
        }
    }
}
