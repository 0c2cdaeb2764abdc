using System.Collections.Generic;
using com.game.module.test;
using com.game.vo;

namespace Com.Game.Module.GuardShengZong
{
    /// <summary>
    /// The guard (defend the sect) activity. bGuardMap is true while the player is on its map; the
    /// stats each player had as the fight began, without buffs, are kept by id.
    /// </summary>
    public class GuardMode : BaseMode<GuardMode>
    {
        public bool bGuardMap;

        private readonly Dictionary<ulong, PlayerVo> baseAttrs = new Dictionary<ulong, PlayerVo>();

        public void SetBaseAttr(ulong id, PlayerVo vo)
        {
            baseAttrs[id] = vo;
        }

        /// <summary>The stats kept for player id, or null.</summary>
        public PlayerVo GetBaseAttr(ulong id)
        {
            PlayerVo vo;
            baseAttrs.TryGetValue(id, out vo);
            return vo;
        }

        /// <summary>The wave the fight starts at, of waveSum waves (the five-element trial's stages are fought as waves).</summary>
        public ushort wave;
        public ushort waveSum;

        public void UpdateWaveInfo(ushort wave, ushort waveSum)
        {
            this.wave = wave;
            this.waveSum = waveSum;
        }
    }
}
