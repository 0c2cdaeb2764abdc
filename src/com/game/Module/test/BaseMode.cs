namespace com.game.module.test
{
    /// <summary>
    /// A module's data. Views listen to dataUpdated and repaint on the codes they care for.
    /// </summary>
    public class BaseMode<T> : Singleton<T> where T : new()
    {
        public event DataUpateHandler dataUpdated;

        public virtual bool ShowTips
        {
            get { return false; }
        }

        public void DataUpdate(int code = 0)
        {
            if (dataUpdated != null)
            {
                dataUpdated(this, code);
            }
        }
    }
}
