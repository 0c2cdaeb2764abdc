using System;
using com.game.module.map;
using com.game.module.Ping;
using com.game.module.test;
using com.game.vo;
using com.u3d.bases.controller;
using com.u3d.bases.display.character;
using UnityEngine;

namespace com.game.module.battle
{
    /// <summary>
    /// The fight controls over the world: the pet's skill button (skill/trump) with the mask and
    /// countdown shown while the pet is dead (skill/trump/dead), the transform countdown while the
    /// player wears the pet's body (changeBody), and the stop button that pauses the fight (pause).
    /// It opens with the main UI, and the network delay (PingView) with it.
    /// </summary>
    public class BattleView : BaseView<BattleView>
    {
        public override string url
        {
            get { return "UI/Battle/BattleView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.BaseLayer; }
        }

        public Button btnSkillTrump
        {
            get { return FindInChild<Button>("skill/trump"); }
        }

        protected override void Init()
        {
            btnSkillTrump.onClick = OnTrumpClick;
            FindChild("skill/trump/dead").SetActive(false);
            FindChild("changeBody").SetActive(false);
            FindChild("pause").SetActive(false);
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<PingView>.Instance.OpenView();
        }

        /// <summary>The pet button: the living active pet uses its talent, its skill request going to the server.</summary>
        private void OnTrumpClick(GameObject go)
        {
            PetDisplay pet = MeVo.instance.MyPetDisplay;
            if (pet == null || pet.Controller == null || pet.GetMeVoByType<TrumpVo>().CurHp == 0)
            {
                return;
            }
            TrumpTalentSkillController talent = pet.Controller.trumpSkillController;
            if (!talent.CheckCanUseTalentSkill(false))
            {
                return;
            }
            SkillController skills = pet.Controller.SkillController;
            skills.RequestUseSkill(skills.LearnedSkillList.Count - 1);
            talent.UseTalentSkill();
        }

        /// <summary>True while the stop button holds the fight.</summary>
        public bool IsStopped { get; private set; }

        /// <summary>When the stop button held the fight, on the engine's unscaled clock.</summary>
        private float stoppedAt;

        /// <summary>The pet died: masks its button and shows the seconds to its revival (none when 0: it stays dead).</summary>
        public void ShowPetDead(int reliveSeconds)
        {
            if (gameObject == null)
            {
                return;
            }
            FindChild("skill/trump/dead").SetActive(true);
            FindInChild<UISprite>("skill/trump/dead/mask").fillAmount = 1f;
            FindInChild<UILabel>("skill/trump/dead/time").text = reliveSeconds > 0 ? reliveSeconds.ToString() : string.Empty;
        }

        /// <summary>The dead pet's revival: the mask shows the part of the wait left, the label the seconds.</summary>
        public void UpdatePetRelive(float leftPart, int leftSeconds)
        {
            if (gameObject == null)
            {
                return;
            }
            FindInChild<UISprite>("skill/trump/dead/mask").fillAmount = Mathf.Clamp01(leftPart);
            FindInChild<UILabel>("skill/trump/dead/time").text = leftSeconds.ToString();
        }

        public void HidePetDead()
        {
            if (gameObject == null)
            {
                return;
            }
            FindChild("skill/trump/dead").SetActive(false);
        }

        /// <summary>The player took the pet's body (changed) or got its own back; leftTime is the seconds it lasts.</summary>
        public void MeChangeBody(bool changed, float leftTime)
        {
            if (gameObject == null)
            {
                return;
            }
            FindChild("changeBody").SetActive(changed);
            FindInChild<UILabel>("changeBody/time").text = changed ? ((int)Math.Ceiling(leftTime)).ToString() : string.Empty;
        }

        /// <summary>The stop button: holds the fight (time stands still), or lets it go on.</summary>
        public void StopGame(GameObject go)
        {
            IsStopped = !IsStopped;
            Time.timeScale = IsStopped ? 0f : 1f;
            // The fight's end moves by the whole seconds it was held, never more than the countdown
            // was held, so it goes on with the time it had and its last tick finds the time out.
            if (IsStopped)
            {
                stoppedAt = Time.unscaledTime;
            }
            else
            {
                MapMode.EndTimestamp += (int)(Time.unscaledTime - stoppedAt);
            }
            if (gameObject != null)
            {
                FindChild("pause").SetActive(IsStopped);
            }
        }

        /// <summary>The panel of the opponent in a duel or an adventure fight, on which their fight panel opens.</summary>
        public GameObject vser
        {
            get { return FindChild("vser"); }
        }

        /// <summary>The time left of a timed fight, which the fight panel counts down.</summary>
        public UILabel timeLabel
        {
            get { return FindInChild<UILabel>("time"); }
        }

        /// <summary>The stop button, which a fight panel lets stop the fight (StopGame) or hides.</summary>
        public Button btnStop
        {
            get { return FindInChild<Button>("btn_stop"); }
        }
    }
}
