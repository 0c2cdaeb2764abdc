using System.IO;
using com.game;
using com.game.data;
using com.game.manager;
using com.game.module.map;
using com.game.vo;
using com.u3d.bases.display.controler;
using com.u3d.bases.display.vo;
using UnityEngine;

namespace com.u3d.bases.display
{
    /// <summary>
    /// A role in the world: its root object (GoBase) at the vo's map position, its model (GoCloth)
    /// under it, and the controller components that AddScript puts on the root.
    /// </summary>
    public class BaseDisplay
    {
        public GameObject GoBase;
        public GameObject GoCloth;
        public BaseControler Controller;
        public BoxCollider BoxCollider;
        public bool IsShowWingEffect;
        protected DisplayVo Vo;

        /// <summary>The render layer of the model.</summary>
        protected virtual string SortingLayer
        {
            get { return "Default"; }
        }

        /// <summary>The model's asset: a player's own, else one by the role's kind and id.</summary>
        protected virtual string ModelUrl
        {
            get
            {
                PlayerVo player = Vo as PlayerVo;
                return player != null ? player.ClothUrl : "Model/Role/" + Vo.Type + "_" + Vo.Id + ".assetbundle";
            }
        }

        /// <summary>The kind of role (DisplayType), that of its vo.</summary>
        public int Type
        {
            get { return Vo == null ? 0 : Vo.Type; }
        }

        public DisplayVo GetVo()
        {
            return Vo;
        }

        public T GetMeVoByType<T>() where T : DisplayVo
        {
            return Vo as T;
        }

        /// <summary>Shows vo: makes the root object at its position, loads the model, then adds the controllers.</summary>
        public virtual void SetVo(DisplayVo vo)
        {
            Vo = vo;
            if (GoBase == null)
            {
                GoBase = new GameObject(vo.Type + "_" + vo.Id);
            }
            Pos(vo.X, vo.Y);
            AssetManager.Instance.LoadAsset<GameObject>(ModelUrl, LoadModelFinish);
        }

        private void LoadModelFinish(GameObject model)
        {
            if (GoCloth != null)
            {
                Object.Destroy(GoCloth);
            }
            GoCloth = (GameObject)Object.Instantiate(model);
            GoCloth.name = "cloth";
            GoCloth.layer = LayerMask.NameToLayer(SortingLayer);
            GoCloth.transform.SetParent(GoBase.transform, false);
            AddScript(GoBase);
            if (Controller != null)
            {
                Controller.ACTControler = GoCloth.GetComponent<ActionMgr>() ?? GoCloth.AddComponent<ActionMgr>();
                SysMapVo map = AppMap.Instance.mapParser.MapVo;
                if (Controller.ACTControler.InitAnimation(Path.GetFileNameWithoutExtension(ModelUrl)))
                {
                    Controller.ACTControler.CheckIsShowCityState(Vo.Type, map == null ? 0 : map.type);
                }
                if (Controller.ActionEventController != null)
                {
                    Controller.ActionEventController.MeControler = Controller;
                }
            }
            if (Vo.ModelLoadCallBack != null)
            {
                Vo.ModelLoadCallBack(this);
            }
        }

        /// <summary>Puts the controllers on the root object; each kind of role adds its own.</summary>
        protected virtual void AddScript(GameObject go)
        {
        }

        public void Pos(float x, float y)
        {
            GoBase.transform.position = new Vector3(x, 0f, y);
        }

        /// <summary>Turns the role to face angle degrees about the vertical.</summary>
        public void ChangeAngle(float angle)
        {
            GoBase.transform.rotation = Quaternion.AngleAxis(angle, Vector3.up);
        }

        /// <summary>Hides another role's model while it is in the hidden state; the player's own stays.</summary>
        public void CheckHide()
        {
            BaseRoleVo vo = Vo as BaseRoleVo;
            if (GoCloth != null && vo != null)
            {
                GoCloth.SetActive(!vo.isHide() || Vo == MeVo.instance);
            }
        }

        /// <summary>Shows or hides the shadow under the role.</summary>
        public void ShowFootShadow(bool show)
        {
            GoBase.transform.Find("shadow")?.gameObject.SetActive(show);
        }

        /// <summary>Stands the model on the ground: the bottom of its collider at the root's height.</summary>
        protected void SetStandClothGoPosition()
        {
            if (BoxCollider != null)
            {
                float bottom = (BoxCollider.center.y - BoxCollider.size.y * 0.5f) * GoCloth.transform.localScale.y;
                GoCloth.transform.localPosition = new Vector3(0f, -bottom, 0f);
            }
        }

        /// <summary>The role's data changed: its health bar shows the new HP.</summary>
        protected void MyDataUpdate(int code)
        {
            BaseRoleVo vo = Vo as BaseRoleVo;
            if (code == BaseRoleVo.DATA_HP_UPDATE && Controller != null && Controller.GoHealth != null)
            {
                Controller.GoHealth.GetComponent<UILabel>().text = vo.CurHp + "/" + vo.Hp;
            }
        }

        public virtual void Dispose()
        {
            if (Controller != null)
            {
                Controller.Dispose();
                Controller = null;
            }
            if (GoBase != null)
            {
                Object.Destroy(GoBase);
                GoBase = null;
            }
        }

        /// <summary>Turns the role to face a side (DireEnum): left toward smaller x, right toward larger x.</summary>
        public void ChangeDire(int dire)
        {
            ChangeAngle(dire == DireEnum.Left ? -90f : 90f);
        }
    }
}
