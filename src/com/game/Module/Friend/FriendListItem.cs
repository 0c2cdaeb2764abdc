using System.Collections.Generic;
using com.game.module.test;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// One row of a friends list, a copy of the window's row template (templateGo), named after the
    /// player it shows: head, name, level, fight value and VIP level.
    /// </summary>
    public class FriendListItem
    {
        /// <summary>The row every list copies; the friends window sets it.</summary>
        public static GameObject templateGo;

        public GameObject gameObject;

        public FriendListItem()
        {
            gameObject = (GameObject)Object.Instantiate(templateGo);
        }

        public void update(PRelationApply player)
        {
            gameObject.name = player.roleId.ToString();
            NGUITools.FindInChild<UILabel>(gameObject, "name").text = player.name;
            NGUITools.FindInChild<UILabel>(gameObject, "lv").text = "Lv." + player.lvl;
            NGUITools.FindInChild<UILabel>(gameObject, "fightPoint").text = player.fightpoint.ToString();
            NGUITools.FindInChild<UILabel>(gameObject, "vip").text = "VIP" + player.vip;
            UISprite head = NGUITools.FindInChild<UISprite>(gameObject, "head");
            head.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            head.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(player.job);
        }

        /// <summary>
        /// Shows list in rows under grid, adding rows as the list outgrows them and hiding the rest;
        /// none shows while the list is empty.
        /// </summary>
        public static void ShowList(List<FriendListItem> rows, UIGrid grid, GameObject none, IReadOnlyList<PRelationApply> list)
        {
            for (int i = rows.Count; i < list.Count; i++)
            {
                FriendListItem row = new FriendListItem();
                row.gameObject.transform.parent = grid.transform;
                row.gameObject.transform.localScale = Vector3.one;
                rows.Add(row);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                if (i < list.Count)
                {
                    rows[i].update(list[i]);
                }
                rows[i].gameObject.SetActive(i < list.Count);
            }
            none.SetActive(list.Count == 0);
            grid.Reposition();
        }
    }
}
