using com.game.module.hud;
using com.game.vo;
using com.u3d.bases.controller;
using com.u3d.bases.display.controler;
using UnityEngine;

namespace com.u3d.bases.display.character
{
    /// <summary>
    /// A monster on the map, with its health bar (HP/max) over it. isTransparent is true while it
    /// cannot be seen or aimed at (fading in, or hidden by the map).
    /// </summary>
    public class MonsterDisplay : ActionDisplay
    {
        public bool isTransparent;

        public MonsterVo MonsterVo
        {
            get { return GetMeVoByType<MonsterVo>(); }
        }

        protected override string SortingLayer
        {
            get { return "Monster"; }
        }

        protected override void AddScript(GameObject go)
        {
            if (go.GetComponent<ActionControler>() != null)
            {
                return;
            }
            ActionControler controller = go.AddComponent<ActionControler>();
            Controller = controller;
            controller.Me = this;

            MonsterAttackController attackController = go.AddComponent<MonsterAttackController>();
            attackController.MeController = controller;
            controller.AttackController = attackController;

            DeathControllerBase deathController = go.AddComponent<DeathControllerBase>();
            deathController.MeController = controller;
            controller.DeathController = deathController;

            AiControllerBase aiController = go.AddComponent<AiControllerBase>();
            aiController.MeController = controller;
            controller.AiController = aiController;

            BoxCollider = GoCloth.GetComponent<BoxCollider>();
            SetStandClothGoPosition();
            controller.GoHealth = HudView.Instance.AddItem(MonsterVo.CurHp + "/" + MonsterVo.Hp, go.transform, HudView.Type.Monster, 18);
            MonsterVo.Controller = controller;
        }

        /// <summary>
        /// A display of vo's monster for a screen, not put on the map: its root object at once, its
        /// model when loaded (then vo's ModelLoadCallBack runs).
        /// </summary>
        public static MonsterDisplay CreateMonster(MonsterVo vo)
        {
            if (vo.MonsterVO == null)
            {
                vo.MonsterVO = com.game.manager.BaseDataMgr.instance.getSysMonsterVo(vo.monsterId);
            }
            MonsterDisplay monster = new MonsterDisplay();
            monster.SetVo(vo);
            return monster;
        }

        /// <summary>The monster's model, by its config id; its actions are those of the monsters' model (BIP).</summary>
        protected override string ModelUrl
        {
            get { return "Model/Monster/" + MonsterVo.monsterId + "/Model/BIP.assetbundle"; }
        }
    }
}
