using UnityEngine;

namespace com.game.module.fight.vo
{
    /// <summary>
    /// One action queued for a role's attack controller: its kind (ActionType: "run", "death",
    /// "attack"...), where a run goes (RunDestination, map x and z in x and y) and the point an
    /// attack aims at (TargetPoint).
    /// </summary>
    public class ActionVo
    {
        public string ActionType;
        public Vector3 RunDestination;
        public Vector3 TargetPoint;
    }
}
