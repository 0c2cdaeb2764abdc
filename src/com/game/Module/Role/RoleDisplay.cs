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
    /// The weapon and costume are children of the model named after their part, with the piece's
    /// model; the wing (GoWing) is a child of the root, beside the model.
    /// </summary>
    public class RoleDisplay : BaseDisplay
    {
        public GameObject GoWing;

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
            if (GoWing != null)
            {
                Object.Destroy(GoWing);
            }
            GoWing = GoBase == null ? null : Wear(GoBase, "wing", wingId);
        }

        protected override void AddScript(GameObject go)
        {
            ActionMgr action = GoCloth.GetComponent<ActionMgr>() ?? GoCloth.AddComponent<ActionMgr>();
            action.InitAnimation(Path.GetFileNameWithoutExtension(ModelUrl));
            BoxCollider = GoCloth.GetComponent<BoxCollider>();
            PlayerVo vo = GetMeVoByType<PlayerVo>();
            Wear(GoCloth, "weapon", vo.WeaponId);
            Wear(GoCloth, "fashion", vo.fashionId);
            ChangeWing(vo.WingId, vo.WingStar);
        }

        /// <summary>The model of equipment equipId put under parent as part, or null for 0.</summary>
        private static GameObject Wear(GameObject parent, string part, uint equipId)
        {
            GameObject piece = null;
            if (equipId != 0)
            {
                AssetManager.Instance.LoadAsset<GameObject>("Model/Equip/" + equipId + ".assetbundle", delegate(GameObject model)
                {
                    piece = (GameObject)Object.Instantiate(model);
                    piece.name = part;
                    piece.transform.SetParent(parent.transform, false);
                });
            }
            return piece;
        }
    }
}
