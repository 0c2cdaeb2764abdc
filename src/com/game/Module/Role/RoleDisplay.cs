using System.Collections.Generic;
using System.IO;
using com.game.manager;
using com.game.vo;
using com.u3d.bases.display;
using UnityEngine;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// A role's model shown in a screen, not on the map: the body of its job, playing its actions,
    /// wearing the weapon, costume and wing given (equipment ids, 0 for none, with their stars).
    /// Each worn piece is a child of the model named after its part, with the piece's model.
    /// </summary>
    public class RoleDisplay : BaseDisplay
    {
        private readonly Dictionary<string, GameObject> worn = new Dictionary<string, GameObject>();

        /// <summary>Builds the model; callback gets the root object (GoBase) once it is there.</summary>
        public void CreateRole(byte job, uint weaponId, byte weaponStar, uint fashionId, byte fashionStar, uint wingId, byte wingStar, LoadAssetFinish<GameObject> callback)
        {
            PlayerVo vo = new PlayerVo();
            vo.Type = DisplayType.ROLE;
            vo.job = job;
            vo.ClothUrl = "Model/Role/role_" + job + ".assetbundle";
            vo.WeaponId = weaponId;
            vo.WeaponStar = weaponStar;
            vo.fashionId = fashionId;
            vo.FashionStar = fashionStar;
            vo.WingId = wingId;
            vo.WingStar = wingStar;
            vo.ModelLoadCallBack = delegate
            {
                if (callback != null)
                {
                    callback(GoBase);
                }
            };
            SetVo(vo);
        }

        /// <summary>Puts on wing wingId (0: none) of star star instead of the one worn.</summary>
        public void ChangeWing(uint wingId, byte star = 0)
        {
            PlayerVo vo = GetMeVoByType<PlayerVo>();
            vo.WingId = wingId;
            vo.WingStar = star;
            Wear("wing", wingId);
        }

        protected override void AddScript(GameObject go)
        {
            ActionMgr action = GoCloth.GetComponent<ActionMgr>() ?? GoCloth.AddComponent<ActionMgr>();
            action.InitAnimation(Path.GetFileNameWithoutExtension(ModelUrl));
            BoxCollider = GoCloth.GetComponent<BoxCollider>();
            PlayerVo vo = GetMeVoByType<PlayerVo>();
            Wear("weapon", vo.WeaponId);
            Wear("fashion", vo.fashionId);
            Wear("wing", vo.WingId);
        }

        private void Wear(string part, uint equipId)
        {
            if (GoCloth == null)
            {
                return;
            }
            GameObject old;
            if (worn.TryGetValue(part, out old))
            {
                Object.Destroy(old);
                worn.Remove(part);
            }
            if (equipId == 0)
            {
                return;
            }
            AssetManager.Instance.LoadAsset<GameObject>("Model/Equip/" + equipId + ".assetbundle", delegate(GameObject model)
            {
                GameObject piece = (GameObject)Object.Instantiate(model);
                piece.name = part;
                piece.transform.SetParent(GoCloth.transform, false);
                worn[part] = piece;
            });
        }
    }
}
