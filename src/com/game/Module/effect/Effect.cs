using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// One effect to show through EffectMgr.CreateSkillEffect: its asset (URL), where it stands
    /// (BasePosition, or on Target at Offset when Target is set), its angles and size (EulerAngles,
    /// Zoom), whether it goes away once played (AutoDestroy) and whether its asset is kept for later
    /// (NeedCache). It is shown after DelayTime seconds, and CreatedCallback gets the object made.
    /// </summary>
    public class Effect
    {
        public string URL;
        public Vector3 BasePosition = Vector3.zero;
        public Vector3 Offset = Vector3.zero;
        public Vector3 EulerAngles = Vector3.zero;
        public float Zoom = 1f;
        public GameObject Target;
        public bool NeedCache;
        public bool AutoDestroy;
        public float DelayTime;
        public EffectMgr.EffectLoadCallback CreatedCallback;
    }
}
