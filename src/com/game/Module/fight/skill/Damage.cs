using com.game.data;
using UnityEngine;

namespace com.game.module.fight.skill
{
    /// <summary>
    /// A skill about to hit, as DamageCheck.IsSkillCovered weighs it: the skill (skillVo), its
    /// action (actionVo), the user's transform and the time of its last check (checkedTime).
    /// </summary>
    public class Damage
    {
        public SysSkillBaseVo skillVo;
        public SysSkillActionVo actionVo;
        public Transform transform;
        public float checkedTime;
    }
}
