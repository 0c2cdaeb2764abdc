using System.Collections.Generic;

namespace com.game.vo
{
    /// <summary>
    /// The clips of one role model, by clip name (each an AStateVo).
    /// </summary>
    public class ARoleVo
    {
        public Dictionary<string, object> Astates = new Dictionary<string, object>();
    }
}
