using System.Collections.Generic;

namespace com.game.vo
{
    /// <summary>
    /// A clip of a role: its events and the state checks that leave it.
    /// </summary>
    public class AStateVo
    {
        public string name;
        public List<AEventVo> AEvents = new List<AEventVo>();
        public List<AEventStateCheckVo> AEventChanges = new List<AEventStateCheckVo>();
    }
}
