using System.Collections.Generic;
using com.game.data;
using com.game.module.effect;
using com.game.utils;
using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// A role's skills. moveAngle is the facing that skills aim by, kept as the role turns.
    /// </summary>
    public class SkillController : MonoBehaviour
    {
        public ActionControler MeController;
        public float moveAngle;

        /// <summary>The skill ids the role has, by slot (0: none), and the seconds left of each slot's cool-down.</summary>
        public List<uint> LearnedSkillList = new List<uint>();
        public List<float> LeftCdTimes = new List<float>();

        public void Init()
        {
            moveAngle = transform.rotation.eulerAngles.y;
        }

        /// <summary>Shows the effects of a skill's action (its tar_eff) on this role, following it.</summary>
        public void ShowSkillEffect(SysSkillActionVo actionVo, SysSkillBaseVo baseVo)
        {
            if (actionVo == null)
            {
                return;
            }
            foreach (string id in StringUtils.GetValueListFromString(actionVo.tar_eff, ','))
            {
                Effect effect = new Effect();
                effect.URL = UrlUtils.GetSkillEffectUrl(id);
                effect.Target = gameObject;
                effect.BasePosition = transform.position;
                EffectMgr.Instance.CreateSkillEffect(effect);
            }
        }

        private void Update()
        {
            for (int i = 0; i < LeftCdTimes.Count; i++)
            {
                LeftCdTimes[i] = Mathf.Max(0f, LeftCdTimes[i] - Time.deltaTime);
            }
        }
    }
}
