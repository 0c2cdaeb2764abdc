using com.game;
using com.game.manager;
using com.game.vo;
using com.u3d.bases.controller;
using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.display.character
{
    /// <summary>
    /// A pet following its master, with its speech bubble and health bar over it; or, made by
    /// CreatePet, a pet's model shown in a screen.
    /// </summary>
    public class PetDisplay : ActionDisplay
    {
        /// <summary>Seconds between two lines the pet says, and how long a line shows.</summary>
        private const float SPEAK_INTERVAL = 10f;
        private const float SPEAK_TIME = 3f;

        private GameObject speakView;
        private GameObject healthView;
        private bool disposed;
        /// <summary>True for a pet shown in a screen: it gets no controllers of the map.</summary>
        private bool inScreen;
        /// <summary>The language key of the line the pet was last given to say, until it says it.</summary>
        private string wordsKey;
        private float nextSpeakTime;

        /// <summary>
        /// The pet's targets on the map (PetAiController): who last hit its master, who last hit
        /// the pet, and whom its master last hit.
        /// </summary>
        public ActionDisplay attackMasterDisplay;
        public ActionDisplay attackPetDisplay;
        public ActionDisplay masterAttackDisplay;

        /// <summary>The pet's model, by its config row's model id.</summary>
        protected override string ModelUrl
        {
            get
            {
                TrumpVo vo = Vo as TrumpVo;
                return vo == null || vo.SysTrump == null ? base.ModelUrl : "Model/Pet/pet_" + vo.SysTrump.model + ".assetbundle";
            }
        }

        /// <summary>
        /// A display of vo's model for a screen, not put on the map. The model comes in the next
        /// frame, as a load does, and then vo's ModelLoadCallBack runs; the caller places it there.
        /// </summary>
        public static PetDisplay CreatePet(TrumpVo vo)
        {
            PetDisplay pet = new PetDisplay();
            pet.inScreen = true;
            vp_Timer.In(0f, delegate
            {
                if (!pet.disposed)
                {
                    pet.SetVo(vo);
                }
            });
            return pet;
        }

        public void InitSpeakView(GameObject view)
        {
            speakView = view;
            speakView.SetActive(false);
        }

        public void InitHealthView(GameObject view)
        {
            healthView = view;
        }

        /// <summary>Forgets the pet's targets (it was put back beside its master).</summary>
        public void ClearPetTarget()
        {
            attackMasterDisplay = null;
            attackPetDisplay = null;
            masterAttackDisplay = null;
        }

        /// <summary>The pet's lines on a city map.</summary>
        public void SpeakCityWords()
        {
            wordsKey = "PetDisplay_100";
        }

        /// <summary>The pet's lines while its master is badly hurt.</summary>
        public void SpeakBadHurtWords()
        {
            wordsKey = "PetDisplay_200";
        }

        /// <summary>The pet's lines once its master is dead.</summary>
        public void SpeakDeadWords()
        {
            wordsKey = "PetDisplay_300";
        }

        /// <summary>
        /// Shows the line the pet was given (Speak*Words) in its speech bubble for SPEAK_TIME
        /// seconds, at most once every SPEAK_INTERVAL seconds; a line given in between is dropped.
        /// </summary>
        public void SpeakWord()
        {
            string key = wordsKey;
            wordsKey = null;
            if (key == null || speakView == null || Time.time < nextSpeakTime)
            {
                return;
            }
            nextSpeakTime = Time.time + SPEAK_INTERVAL;
            speakView.GetComponent<UILabel>().text = LanguageManager.GetWord(key);
            speakView.SetActive(true);
            GameObject view = speakView;
            vp_Timer.In(SPEAK_TIME, delegate
            {
                if (view != null)
                {
                    view.SetActive(false);
                }
            });
        }

        /// <summary>
        /// On the map: the pet's controllers. Its skills are its normal skills by slot, then its
        /// talent skill; only the own pet speaks.
        /// </summary>
        protected override void AddScript(GameObject go)
        {
            BoxCollider = GoCloth.GetComponent<BoxCollider>();
            if (inScreen || go.GetComponent<ActionControler>() != null)
            {
                return;
            }
            TrumpVo vo = GetMeVoByType<TrumpVo>();
            ActionControler controller = go.AddComponent<ActionControler>();
            Controller = controller;
            controller.Me = this;

            SkillController skillController = go.AddComponent<SkillController>();
            skillController.MeController = controller;
            foreach (TrumpNormalSkillVo skill in vo.normalSkillList)
            {
                skillController.LearnedSkillList.Add(skill.id);
            }
            skillController.LearnedSkillList.Add(vo.talentSkill);
            skillController.LeftCdTimes.AddRange(new float[skillController.LearnedSkillList.Count]);
            skillController.Init();
            controller.SkillController = skillController;

            AttackControllerBase attackController = go.AddComponent<PetAttackController>();
            attackController.MeController = controller;
            controller.AttackController = attackController;

            DeathControllerBase deathController = go.AddComponent<DeathControllerBase>();
            deathController.MeController = controller;
            controller.DeathController = deathController;

            controller.trumpSkillController = go.AddComponent<TrumpTalentSkillController>();
            controller.trumpSkillController.MeController = controller;

            PetAiController aiController = go.AddComponent<PetAiController>();
            aiController.MeController = controller;
            controller.AiController = aiController;

            if (vo.MasterVo == MeVo.instance)
            {
                go.AddComponent<PetSpeakController>().MeController = controller;
            }
            SetStandClothGoPosition();
            vo.Controller = controller;
        }

        /// <summary>Takes the pet off the map; its controllers stop at once, its objects go at the frame's end.</summary>
        public override void Dispose()
        {
            disposed = true;
            AppMap.Instance.petList.Remove(this);
            if (GoBase != null)
            {
                GoBase.SetActive(false);
            }
            base.Dispose();
        }
    }
}
