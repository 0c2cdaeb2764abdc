using com.game.data;
using com.game.manager;
using com.game.vo;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.TeamCopy
{
    /// <summary>
    /// A row of the team dungeon list: the dungeon's name ("name"), the fight value advised
    /// ("fight"), the level it opens at when the player is below it ("lock"), and "select" when
    /// chosen. A touch chooses an open dungeon.
    /// </summary>
    public class TeamCopyItem : MonoBehaviour
    {
        public SysTeamCopyVo TeamCopyVo { get; private set; }

        /// <summary>Open today and at the player's level.</summary>
        public bool IsOpen { get; private set; }

        public uint NeedFight
        {
            get { return TeamCopyVo.need_fight; }
        }

        public void Set(PTeamDungeon dungeon)
        {
            gameObject.SetActive(true);
            TeamCopyVo = BaseDataMgr.instance.GetDataById<SysTeamCopyVo>(dungeon.id);
            IsOpen = dungeon.open == 1 && MeVo.instance.Level >= TeamCopyVo.lvl;
            NGUITools.FindInChild<UILabel>(gameObject, "name").text = TeamCopyVo.name;
            NGUITools.FindInChild<UILabel>(gameObject, "fight").text = TeamCopyVo.need_fight.ToString();
            UILabel lockLabel = NGUITools.FindInChild<UILabel>(gameObject, "lock");
            lockLabel.text = LanguageManager.GetWord("ExperienceItem_100") + TeamCopyVo.lvl;
            NGUITools.SetActive(lockLabel, MeVo.instance.Level < TeamCopyVo.lvl);
            gameObject.AddMissingComponent<Button>().onClick = delegate(GameObject go)
            {
                if (IsOpen)
                {
                    TeamCopyView.Instance.ClickSelectItem(this);
                }
            };
        }

        public void Selected(bool selected)
        {
            NGUITools.FindChild(gameObject, "select").SetActive(selected);
        }
    }
}
