/*
 * Builds the activity-selection panel from the children of "Items", and each child becomes an
 * ExperienceItem typed by its position. Init also gives the ExperienceAtlas to any sprite left
 * without an atlas. Per-frame updates go to every item. A click on an item passes its type to
 * ExperienceMode. MoveToRight scrolls the list by a fixed step.
 */
using UnityEngine;
using System.Collections.Generic;
using com.game.manager;
using com.game.module.map;
using com.game.module.test;
using com.game.module.Experience;
using Com.Game.Module.Manager;

public class ExperienceView: BaseView<ExperienceView>
{
    private const int SPEED = 1000;

    public override string url
    {
        get { return "UI/Experience/ExperienceView.assetbundle"; }
    }

    public override ViewLayer layerType
    {
        get { return ViewLayer.MiddleLayer; }
    }

    public override bool isDestroy
    {
        get { return true; }
    }

	/// <summary>
	/// Filled in Init, in the same order as the children of "Items". Each entry's type is its index
	/// cast to ExperienceItemType.
	/// </summary>
	public List<ExperienceItem> items;
	UIScrollView _itemsScrollview;

    /// <summary>
    /// The order matters: child "Items/i" becomes the i-th member, so child 0 is EXPLORATION and
    /// child 10 is TEAM_COPY.
    /// </summary>
    public enum ExperienceItemType
    {
        EXPLORATION,//探险
        ADVENTURE,//冒险
        CLIMBTOWER,//爬塔
        BOSS,//世界boss
        GUARD,//守护圣宗
        QUIZ,//竞猜
        SUMMON_WEAPON_BOSS,//神兵boss
        SUMMON_FASHION_BOSS,//神装boss
        SUMMON_FIVE_REFINE,//炼金试炼
        PVP_DUEL,//一骑当千
        TEAM_COPY,//组队副本

    }


    protected override void Init()
    {
        FindInChild<Button>("btn_close").onClick = onCloseClick;
		int itemNum = FindChild ("Items").transform.childCount;
		_itemsScrollview = FindInChild<UIScrollView>("Items");
		items = new List<ExperienceItem>();
		for (int i = 0; i < itemNum; i++) {
            // Children are found by name ("Items/0", "Items/1", ...), so they must be named by
            // index, not only ordered.
            ExperienceItem item = new ExperienceItem((ExperienceItemType)i, FindChild("Items/" + i));
            items.Add(item);
            if (i == 0)
            {
                // The icon button of the first item (index 0) is kept as the guide button.
                Singleton<ExperienceView>.Instance.guideButton = NGUITools.FindInChild<Button>(item.item.gameObject, "icon");
            }
		}
		UIAtlas expeAtlas = Singleton<AtlasManager>.Instance.GetAtlas("ExperienceAtlas");
		UISprite[] allSprite = gameObject.GetComponentsInChildren<UISprite>(true);
		foreach(var sprite in allSprite)
		{
			// Only sprites with no atlas are reassigned. Sprites that already have one keep it.
			if(sprite.atlas == null)
			{
				sprite.atlas = expeAtlas;

				if(sprite.name == "name")
				{
					// Sprites named "name" are first sized to their source pixels, then scaled to
					// 80 percent.
					sprite.MakePixelPerfect();
					sprite.transform.localScale = Vector3.one*0.8f;
				}	
			}
		
		}

    }

    private void onCloseClick(GameObject go)
    {
        CloseView();
    }

	public override void Update ()
	{
		foreach (ExperienceItem item in items) {
			item.Update();
		}
	}

	public void ItemOnClick(ExperienceItem item)
	{
		Singleton<ExperienceMode>.Instance.OpenExperieItem(item.type);
	}

	public void MoveToRight()
	{
		// The clip offset goes up by 280 while the scroll view moves left by 280. The clipping
		// window stays in place on screen and the content shifts left, bringing items further
		// right into view.
		Vector2 offset = _itemsScrollview.panel.clipOffset;
		offset.x += 280;
		_itemsScrollview.panel.clipOffset = offset;
		Vector3 curPos = _itemsScrollview.gameObject.transform.localPosition;
		curPos.x -= 280;
		_itemsScrollview.gameObject.transform.localPosition = curPos;
	}

}
