/*
 * Renders one goods slot in the NGUI interface. initContainer builds or reuses named child
 * sprites, a collider and a count label that appears once its font loads. setGoods binds a goods
 * id and an optional record id to data found through GoodsConst, GoodsMode and BaseDataMgr. For
 * equipment it passes the record to setEquipEffect, which compares the new quality color with the
 * one stored earlier and swaps in a quality effect loaded asynchronously. updateGoodsSprite and
 * setItemCount draw the icon through ItemManager and show the count, holding the count text until
 * the label exists. GoodsInfo, ItemVo and EquipVo are looked up lazily and cached, and isEmpty
 * reads only those caches.
 */
using com.game.data;
using Com.Game.Module.Manager;
using com.game.sound;
using com.game.utils;
using com.game.vo;
using com.game.consts;
using UnityEngine;
using com.game.manager;
using System;
using Com.Game;
using com.game.module.effect;
using com.game.module.test;
using Com.Game.Module.Role;
using Com.Game.Module.Tips;

/// <summary>
/// highLight and onPress, which are assigned below, are not declared here and come from the Button
/// base type.
/// </summary>
public class ItemContainer : Button
{
    /// <summary>
    /// Goods record for the slot. setGoods reads its equipment color before replacing it, so that
    /// color becomes the baseline for the next effect comparison.
    /// </summary>
    private PCustomDataType.PGoods _goodsInfo;
    public uint AddtionalId = 0;
    private SysItemVo _itemVo = null;
    private SysEquipVo _equipVo = null;
    private bool _isEquip = false;
    public enum ItemBorderType
    { 
        BorderTypeNone = 0,
        BorderDefault = 1,
        BorderSpecial = 2
    }
    [HideInInspector]
    private uint _id;
    [HideInInspector]
    private uint _goodsId;
    /// <summary>
    /// Quality effect child named IC_COLOR_EFFECT, which setEquipEffect destroys and replaces when
    /// the quality color changes.
    /// </summary>
    private GameObject effect = null;
    // 初始颜色,用于判断品阶变化后的特效调整
    private int _oringinalColor = 0;

    [HideInInspector]
    public UISprite spriteBackground;
    [HideInInspector]
    public UISprite spriteEffectBackground;
    [HideInInspector]
    public UISprite spriteColorBorder;
    [HideInInspector]
    public UISprite spriteIcon;
    [HideInInspector]
    public UISprite spriteLevelTag;
    [HideInInspector]
    public UISprite spriteHightlight;
    [HideInInspector]
    public UILabel labelNumber;
    [HideInInspector]
    public Rect size = new Rect(0, 0, 80, 80);

    // 初始化标志
    protected bool _isInit = false;

    /// <summary>
    /// Set in OnDestroy so that an effect finishing its load after the container is gone is not
    /// attached.
    /// </summary>
    private bool isDestroy = false;

    /// <summary>
    /// Names of the child GameObjects that initContainer and setEquipEffect look up, so children
    /// already present in a prefab under these names are reused instead of created.
    /// </summary>
    public static string IC_BACKGROUND = "background";
    public static string IC_EFFECT_BACKGROUND = "effect_background";
    public static string IC_COLOR_BORDER = "pzk";
    public static string IC_ICON = "icon";
    public static string IC_HIGHTLIGHT = "hightlight";
    public static string IC_NUM = "num";
    public static string IC_LV_TAG = "lv_tag";
    public static string IC_COLOR_EFFECT = "effect";

    public uint Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public uint GoodsId
    {
        get { return _goodsId; }
        set { _goodsId = value; }
    }

    /// <summary>
    /// Binds the slot to goods and refreshes the cached data. Equipment replaces _goodsInfo and
    /// _equipVo and, unless showEffect is false, updates the quality effect. Other goods replace
    /// _goodsInfo and _itemVo. The icon and count are not redrawn here; that is left to
    /// updateGoodsSprite.
    /// </summary>
    public void setGoods(uint goodsId, uint id = 0, bool showEffect = true)
    {
        _id = id;
        _goodsId = goodsId;

        // The color of the record being replaced is taken before _goodsInfo is overwritten, so
        // setEquipEffect can see whether the quality changed. A slot with no previous record
        // starts from 0, which counts as a change for any nonzero color.
        if (GoodsConst.IsEquip(_goodsId))
        {
            if (null != _goodsInfo && null != _goodsInfo.equip[0])
            {
                _oringinalColor = _goodsInfo.equip[0].color;
            }
            else
            {
                _oringinalColor = 0;
            }

            // An id of 0 means no specific item, so the first equipment record for the goods id is
            // used.
            if (_id == 0)
            {
                _goodsInfo = GoodsConst.GetEquipPGoodsInfoByGoodsId(_goodsId);
            }
            else
            {
                _goodsInfo = GoodsConst.GetEquipPGoodsInfoById(_id);
            }

            _equipVo = BaseDataMgr.instance.getEquipVo(_goodsId);

            if (showEffect)
            {
                setEquipEffect(_goodsInfo);
            }
        }
        else
        {
            _goodsInfo = Singleton<GoodsMode>.Instance.GetPGoodsById(_goodsId);
            _itemVo = BaseDataMgr.instance.getGoodsVo(_goodsId);
        }

        // Tips are on by default, so each rebind reopens the tips popup for the new goods unless
        // setTipsActive(false) was called.
        if (_tipsActive)
        {
            Singleton<TipsManager>.Instance.openTipsByGoodsId(_goodsId, this, PopupRule.A_AutoRule);
        }
    }

    /// <summary>
    /// Keeps at most one quality effect child in step with pGoods.equip[0].color. For example, when
    /// the stored color is 3 and the new color is 5, the old effect is destroyed, 5 is stored and
    /// the effect for color 5 loads. If the color is 5 again, nothing changes and any effect
    /// already shown is kept.
    /// </summary>
    public void setEquipEffect(PCustomDataType.PGoods pGoods)
    {
        effect = NGUITools.FindChild(this.gameObject, IC_COLOR_EFFECT);
        
        if (pGoods != null && pGoods.equip[0] != null)
        {
            string effectPath = string.Empty;

            // Only colors 2 through 7 choose an effect. Any other color leaves the path empty, and
            // the existing effect is then removed.
            switch (pGoods.equip[0].color)
            {
                case 2:
                    effectPath = "30045";
                    break;
                case 3:
                    effectPath = "30046";
                    break;
                case 4:
                    effectPath = "30047";
                    break;
                case 5:
                    effectPath = "30048";
                    break;
                case 6:
                    effectPath = "30049";
                    break;
                case 7:
                    effectPath = "30050";
                    break;
            }

            // Equipment with pos 7 or 8 always uses the color 7 effect path, even when its color
            // matched no case above.
            if (null != _equipVo)
            {
                if (_equipVo.pos == 8 || _equipVo.pos == 7)
                {
                    effectPath = "30050";
                }
            }

            if (string.IsNullOrEmpty(effectPath) && effect != null)
            {
                UnityEngine.Object.Destroy(effect);
                effect = null;
            }

            if (string.IsNullOrEmpty(effectPath) == false)
            {
                if (effect != null)
                {
                    // A color of 0 or a changed color invalidates the current effect. A color
                    // equal to the stored one keeps it.
                    if (_oringinalColor != pGoods.equip[0].color || pGoods.equip[0].color == 0)
                    {
                        UnityEngine.Object.Destroy(effect);
                        effect = null;
                    }
                }

                // The stored color is updated before the load starts, so a repeated call with the
                // same color does not begin a second load.
                if (_oringinalColor != pGoods.equip[0].color && pGoods.equip[0].color != 0)
                {
                    _oringinalColor = pGoods.equip[0].color;
                    string url = UrlUtils.GetUIEffectUrl(effectPath);
                    AssetManager.Instance.LoadAsset<GameObject>(url,
                                                                (obj1) =>
                                                                {
                                                                    if (obj1 != null)
                                                                    {
                                                                        // The load finishes later, possibly after this
                                                                        // component has been destroyed.
                                                                        if (isDestroy) return;

                                                                        // The child is searched for again because another
                                                                        // load may have attached one meanwhile. Destroy
                                                                        // takes effect only at the end of the frame, so the
                                                                        // child is renamed first and a later lookup by
                                                                        // IC_COLOR_EFFECT cannot find the dying copy.
                                                                        effect = NGUITools.FindChild(this.gameObject, IC_COLOR_EFFECT);
                                                                        if (effect != null)
                                                                        {
                                                                            effect.name = "_effect";
                                                                            UnityEngine.Object.Destroy(effect);
                                                                            effect = null;
                                                                        }

                                                                        GameObject go = UnityEngine.Object.Instantiate(obj1 as GameObject) as GameObject;
                                                                        CommonEffectControler.DoGameObject(go, url);

                                                                        // A container on the NGUI layer puts its effect on
                                                                        // Viewport, and any other layer puts it on TopUI.
                                                                        switch (LayerMask.LayerToName(this.gameObject.layer))
                                                                        {
                                                                            case "NGUI":
                                                                                NGUITools.SetLayer(go, LayerMask.NameToLayer("Viewport"));
                                                                                break;
                    
                                                                            default:
                                                                                NGUITools.SetLayer(go, LayerMask.NameToLayer("TopUI"));
                                                                                break;
                                                                        }

                                                                        // Assigning transform.parent keeps the world
                                                                        // transform, so the prefab's local scale is saved
                                                                        // and restored. The object stays inactive while it
                                                                        // is reparented and is activated once it is placed.
                                                                        go.SetActive(false);
                                                                        go.name = "effect";
                                                                        Vector3 v3 = go.transform.localScale;
                                                                        go.transform.parent = transform;
                                                                        go.transform.localPosition = Vector3.zero;
                                                                        go.transform.localScale = v3;
                                                                        go.transform.localEulerAngles = Vector3.zero;
                                                                        go.SetActive(true);
                                                                    }
                                                                }, null, true, true);
                }
            }
        }
        else
        {
            // No record or no equipment entry means there is no quality, so any effect is removed.
            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
                effect = null;
            }
        }
    }

    void Start()
    {
        initContainer();
    }

    /// <summary>
    /// Runs only once per instance. Start calls it, and callers may call it earlier and chain on
    /// the returned instance. Each part is found by child name or created at the origin with unit
    /// scale. Sprite settings are applied only when the UISprite component is newly added, so
    /// prefab-configured sprites keep their own settings.
    /// </summary>
    public ItemContainer initContainer()
    {
        if (_isInit == false)
        {
            // 背景
            GameObject go1 = NGUITools.FindChild(this.gameObject, IC_BACKGROUND);
            if (go1 == null)
            {
                go1 = new GameObject(IC_BACKGROUND);
                go1.transform.parent = this.gameObject.transform;
                go1.transform.localPosition = Vector3.zero;
                go1.transform.localScale = Vector3.one;
            }

            spriteBackground = go1.GetComponent<UISprite>();
            if (spriteBackground == null)
            {
                spriteBackground = go1.AddComponent<UISprite>();
                // Depths stack the layers: background 2000, effect background 2001, icon 2002,
                // color border 2005, level tag 2006, highlight 2007 and count label 2010.
                spriteBackground.depth = 2000;
                spriteBackground.type = UIBasicSprite.Type.Sliced;
                spriteBackground.SetDimensions(90, 90);
                spriteBackground.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
                spriteBackground.spriteName = "frame_item";
            }

            // 背景
            GameObject go2 = NGUITools.FindChild(this.gameObject, IC_EFFECT_BACKGROUND);
            if (go2 == null)
            {
                go2 = new GameObject(IC_EFFECT_BACKGROUND);
                go2.transform.parent = this.gameObject.transform;
                go2.transform.localPosition = Vector3.zero;
                go2.transform.localScale = Vector3.one;
            }

            spriteEffectBackground = go2.GetComponent<UISprite>();
            if (spriteEffectBackground == null)
            {
                spriteEffectBackground = go2.AddComponent<UISprite>();
                spriteEffectBackground.depth = 2001;
                spriteEffectBackground.type = UIBasicSprite.Type.Sliced;
                spriteEffectBackground.SetDimensions(80, 80);
            }

            // 品阶
            GameObject go3 = NGUITools.FindChild(this.gameObject, IC_COLOR_BORDER);
            if (go3 == null)
            {
                go3 = new GameObject(IC_COLOR_BORDER);
                go3.transform.parent = this.gameObject.transform;
                go3.transform.localPosition = Vector3.zero;
                go3.transform.localScale = Vector3.one;
            }

            spriteColorBorder = go3.GetComponent<UISprite>();
            if (spriteColorBorder == null)
            {
                spriteColorBorder = go3.AddComponent<UISprite>();
                spriteColorBorder.depth = 2005;
                spriteColorBorder.type = UIBasicSprite.Type.Sliced;
                spriteColorBorder.SetDimensions(90, 90);
            }

            // 图标
            GameObject go4 = NGUITools.FindChild(this.gameObject, IC_ICON);
            if (go4 == null)
            {
                go4 = new GameObject(IC_ICON);
                go4.transform.parent = this.gameObject.transform;
                go4.transform.localPosition = Vector3.zero;
                go4.transform.localScale = Vector3.one;
            }

            spriteIcon = go4.GetComponent<UISprite>();
            if (spriteIcon == null)
            {
                spriteIcon = go4.AddComponent<UISprite>();
                spriteIcon.depth = 2002;
                spriteIcon.SetDimensions(80, 80);
            }

            // 等级标记
            GameObject go5 = NGUITools.FindChild(this.gameObject, IC_LV_TAG);
            if (go5 == null)
            {
                go5 = new GameObject(IC_LV_TAG);
                go5.transform.parent = this.gameObject.transform;
                // The level tag sits at the top-left, offset 25 units on each axis from the
                // centre.
                go5.transform.localPosition = new Vector3(-25, 25);
                go5.transform.localScale = Vector3.one;
            }

            spriteLevelTag = go5.GetComponent<UISprite>();
            if (spriteLevelTag == null)
            {
                spriteLevelTag = go5.AddComponent<UISprite>();
                spriteLevelTag.depth = 2006;
                spriteLevelTag.SetDimensions(26, 26);
            }

            // 高亮
            GameObject go6 = NGUITools.FindChild(this.gameObject, IC_HIGHTLIGHT);
            if (go6 == null)
            {
                go6 = new GameObject(IC_HIGHTLIGHT);
                go6.transform.parent = this.gameObject.transform;
                go6.transform.localPosition = Vector3.zero;
                go6.transform.localScale = Vector3.one;
            }

            spriteHightlight = go6.GetComponent<UISprite>();
            if (spriteHightlight == null)
            {
                spriteHightlight = go6.AddComponent<UISprite>();
                spriteHightlight.depth = 2007;
                spriteHightlight.type = UIBasicSprite.Type.Sliced;
                spriteHightlight.SetDimensions(105, 105);
                spriteHightlight.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
                spriteHightlight.spriteName = "frame_item_Selected";

                highLight = spriteHightlight; //默认不显示,关联至UIButtonColor.. 

                // The highlight starts hidden, and the inherited button state shows it when the
                // slot is highlighted.
                NGUITools.SetActive(spriteHightlight, false);
            }

            // 数量
            GameObject go7 = NGUITools.FindChild(this.gameObject, IC_NUM);
            if (go7 == null)
            {
                go7 = new GameObject(IC_NUM);
                go7.transform.parent = this.gameObject.transform;
                go7.transform.localPosition = Vector3.zero;
                go7.transform.localScale = Vector3.one;
            }

            labelNumber = go7.GetComponent<UILabel>();
            if (labelNumber == null)
            {
                // The count label is added only after the font loads. Until then labelNumber stays
                // null, and setItemCount keeps the text to show once it loads.
                LoadAssetFinish<UnityEngine.Object> callback=delegate(UnityEngine.Object font)
                {
                    labelNumber = go7.AddComponent<UILabel>();
                    labelNumber.trueTypeFont = font as Font;
                    labelNumber.pivot = UIWidget.Pivot.Right;
                    labelNumber.SetDimensions(45, 20);
                    labelNumber.transform.localPosition = new Vector3(35, -18);
                    labelNumber.overflowMethod = UILabel.Overflow.ShrinkContent;
                    labelNumber.depth = 2010;
                    labelNumber.fontSize = 20;
                    labelNumber.fontStyle = FontStyle.Normal;
                    labelNumber.effectStyle = UILabel.Effect.Outline;

                    // Applies the text from the last setItemCount call made before the font
                    // arrived. It is empty if that call had a count of 0, or a count of 1 without
                    // forceShow.
                    labelNumber.text = _pendingCountText;
                };
                AssetManager.Instance.LoadAsset<UnityEngine.Object>("UI/Font/SimHei.assetbundle", callback, null);
            }

            // Only the background, border, icon and count children are forced active. The effect
            // background, level tag and highlight keep their own state.
            go1.SetActive(true);
            go3.SetActive(true);
            go4.SetActive(true);
            go7.SetActive(true);

            // 加碰撞盒
            BoxCollider collider = gameObject.GetComponent<BoxCollider>();
            if (collider == null)
            {
                collider = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
                collider.center = Vector3.zero;
                collider.size = new Vector3(100, 100);
            }

            _isInit = true;
        }

        return this;
    }

    // 清理数据
    public void Clear()
    { 
        // Resets the icon to the empty icon and the stored count to 0. setItemCount(0) applies the
        // empty icon a second time because checkEmpty defaults to true.
        Singleton<ItemManager>.Instance.InitItem(this.gameObject, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);
        setItemCount(0);

            // The effect child is found by name, so an effect attached by setEquipEffect is
            // removed.
            var go = NGUITools.FindChild(this.gameObject, "effect");
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
                go = null;
            }

        // Drops any press handler so a reused slot does not fire the previous owner's action.
        onPress = null;
    }

    void OnDestroy()
    {
        isDestroy = true;
    }


    /// <summary>
    /// Checks only the cached _equipVo or _itemVo, chosen by whether the goods id is equipment,
    /// without triggering a lookup. A slot stays empty until setGoods or the ItemVo or EquipVo
    /// getters fill that cache.
    /// </summary>
    public bool isEmpty()
    {
        if (IsEquip == true)
            return (_equipVo == null) ? true : false;
        else
            return (_itemVo == null) ? true : false;
    }

    /// <summary>
    /// When true, setGoods opens the goods tips every time it runs.
    /// </summary>
    bool _tipsActive = true;

    public void setTipsActive(bool value = true)
    {
        _tipsActive = value;
    }

    public PCustomDataType.PGoods GoodsInfo
    {
        get 
        {
            // Lazily resolved. Non-equipment is looked up by Id, or by the goods id when Id is 0.
            if (_goodsInfo == null)
            {
                // Equipment is always looked up here by goods id, without using Id.
                if (GoodsConst.IsEquip(GoodsId))
                {
                    _goodsInfo = GoodsConst.GetEquipPGoodsInfoByGoodsId(GoodsId);
                }
                else
                {
                    _goodsInfo = Id == 0 ? Singleton<GoodsMode>.Instance.GetPGoodsByGoodsId(GoodsId) : Singleton<GoodsMode>.Instance.GetPGoodsById(Id);
                }
            }
            return _goodsInfo; 
        }
        
        // A record assigned here is also what the next setGoods call reads for the previous color.
        set { _goodsInfo = value; }
    }

    /// <summary>
    /// Cached after the first read and resolved from the goods id on GoodsInfo, which may trigger
    /// that lookup first.
    /// </summary>
    public SysItemVo ItemVo
    {
        get 
        {
            if (_itemVo == null)
            {
                _itemVo = BaseDataMgr.instance.getGoodsVo(GoodsInfo.goodsId);
            }
            return _itemVo;
        }
    }

    /// <summary>
    /// Reads the _goodsInfo field directly instead of the GoodsInfo getter, so the record must
    /// already be set by setGoods, the GoodsInfo getter or its setter.
    /// </summary>
    public SysEquipVo EquipVo
    {
        get 
        {
            if(_equipVo == null)
            {
                _equipVo = GoodsConst.GetEquipVoById(_goodsInfo.id);
            }
            return _equipVo;
        }
    }

    public bool IsEquip
    {
        get
        {
            return GoodsConst.IsEquip(_goodsId);
        }
    }

    /// <summary>
    /// Draws the icon for the current goods id, with the item type derived from that id, then shows
    /// the count from the record when one exists.
    /// </summary>
    public void updateGoodsSprite()
    {
        Singleton<ItemManager>.Instance.InitItem(gameObject, GoodsId, GoodsConst.getItemType(GoodsId));

        if (GoodsInfo != null)
        {
            setItemCount(GoodsInfo.count);
        }
    }

    private uint _itemCount = 0;
    private string _pendingCountText = string.Empty;

    /// <summary>
    /// Stores the count, then either empties the slot or shows the count. With checkEmpty, a count
    /// of 0 switches to the empty icon and leaves the label text as it was. Otherwise, counts above
    /// 1 are shown and 1 is hidden unless forceShow is set. For example, 5 shows "5", 1 shows
    /// nothing, and 1 with forceShow shows "1".
    /// </summary>
    public void setItemCount(uint count, bool checkEmpty = true, bool forceShow = false)
    {
        _itemCount = count;
        // Cleared on every call so that text from an earlier call cannot be applied late by the
        // font callback.
        _pendingCountText = string.Empty;
        if (count <= 0 && checkEmpty)
        {
            Singleton<ItemManager>.Instance.InitItem(this, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);
        }
        else
        {
            // The label does not exist until the font has loaded, so the text is kept for the load
            // callback.
            if (labelNumber == null)
            {
                _pendingCountText = (forceShow || count > 1) ? count.ToString() : string.Empty;
                return;
            }

            if (forceShow)
            {
                labelNumber.text = count.ToString();
            }
            else
            {
                labelNumber.text = count > 1 ? count.ToString() : string.Empty;
            }

            // The label is made active again because the count may have been hidden before.
            NGUITools.SetActive(labelNumber, true);
        }
    }

    /// <summary>
    /// Returns the last count passed to setItemCount. It is 0 after Clear.
    /// </summary>
    public uint itemCount()
    {
        return _itemCount;
    }
}
