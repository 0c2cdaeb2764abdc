using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to claiming the starter wing (51.1): it was given (the wing comes in the wing
    /// info 51.2). No fields.
    /// </summary>
    public class WingGetMsg_51_1
    {
        public void read(MemoryStream msdata)
        {
        }
    }
}
