namespace com.game.module.test
{
    /// <summary>
    /// A module's data. Views listen to dataUpdated and repaint on the codes they care for.
    /// </summary>
    public class BaseMode<T> : Singleton<T> where T : new()
    {
        public event DataUpateHandler dataUpdated;

        private bool showTips;

        /// <summary>True when the module has something for the player (its red dot).</summary>
        public virtual bool ShowTips
        {
            get { return showTips; }
            set { showTips = value; }
        }

        public void DataUpdate(int code = 0)
        {
            if (dataUpdated != null)
            {
                dataUpdated(this, code);
            }
        }

        public event DataUpateHandlerWithParam dataUpdatedWithParam;

        public void DataUpdateWithParam(int code, object param)
        {
            if (dataUpdatedWithParam != null)
            {
                dataUpdatedWithParam(this, code, param);
            }
        }
    }
}
