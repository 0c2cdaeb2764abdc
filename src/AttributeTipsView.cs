/*
 * Pops up floating "+N" tips for player attribute gains and a rolling counter for fight-power
 * gains. UpdateMeAttribute compares MeVo.instance against a snapshot taken by setValue, queues one
 * message per positive difference, then takes a new snapshot. Update shows one queued message
 * every 0.5 seconds on a pooled label, floats every active label upward while fading it, and steps
 * the zhanli label digit by digit toward the gain. When no label, queued message or counter is
 * active, Update closes the view. Start must run first: it sets isStart and takes the baseline
 * snapshot.
 */
using com.game.module.test;
using com.game.manager;
using System.Collections.Generic;
using System.Collections;
using com.game.vo;
using UnityEngine;
using com.game.consts;

/// <summary>
/// 由于没有动画方便来制作一些属性数值弹出的特效，所以针对不同的属性制作只针对显示当前值变化的逻辑
/// </summary>
public class AttributeTipsView : BaseView<AttributeTipsView>
{
    /// <summary>
    /// Each value maps to one language key in ShowAttributeTips; a value outside this list makes
    /// that method return without queuing anything.
    /// </summary>
    public enum AttributType
    {
        HP = 0,
        ATT = 1,
        DEF = 2,
        HIT = 3,
        DODGE = 4,
        CRIT = 5,
        FLEX = 6,
        ATT_GOLD = 7,
        ATT_WOOD = 8,
        ATT_WATER = 9,
        ATT_FIRE = 10,
        ATT_EARTH = 11,

        DEF_GOLD = 12,
        DEF_WOOD = 13,
        DEF_WATER = 14,
        DEF_FIRE = 15,
        DEF_EARTH = 16
    }

    /// <summary>
    /// One pending tip: the finished text, the local position it starts from and its colour.
    /// </summary>
    class AttributMsg
    {
        public string msg;
        public Vector2 point;
        public Color color;
    }

    /// <summary>
    /// Template label found in the prefab; it is also the first entry in the msgObjs pool.
    /// </summary>
    private GameObject attLabel;
    private UILabel zhanli;
    private uint curZhanLi;
    /// <summary>
    /// Fight-power gain the counter must reach.
    /// </summary>
    private long addZl;
    /// <summary>
    /// Value the counter currently shows; it starts at 0 and is stepped toward addZl in Update.
    /// </summary>
    private long tempAddZl;
    private bool showZl = false;

    /// <summary>
    /// Holds AttributMsg objects; Update drains at most one every 0.5 seconds so tips appear
    /// staggered.
    /// </summary>
    private System.Collections.Queue msgQueue = new System.Collections.Queue();
    /// <summary>
    /// Pool of label objects; an inactive one is reused before a new clone is made.
    /// </summary>
    private List<GameObject> msgObjs = new List<GameObject>();

    private Vector2 defPoint = new Vector2(0, -100);
    /// <summary>
    /// Earliest time the next queued tip may be shown.
    /// </summary>
    private float nextTime = 0;
    /// <summary>
    /// Earliest time of the next counter step.
    /// </summary>
    private float nextTime_zl = 0;
    /// <summary>
    /// Time the finished counter stops holding and starts to fade.
    /// </summary>
    private float overTime = 0;

    public override string url
    {
        get
        {
            return "UI/Tips/AttributeTips/AttributeTipsView.assetbundle";
        }
    }

    /// <summary>
    /// 窗口层级
    /// </summary>
    public override ViewLayer layerType
    {
        get
        {
            return ViewLayer.TopUILabyer;
        }
    }

    /// <summary>
    /// Ignores drops and equal values. The new value becomes the baseline for the next call, and
    /// the counter restarts from 0, e.g. 1000 to 1250 gives addZl 250.
    /// </summary>
    private void ShowZhanLi(uint curZl, uint newZl)
    {
        if (curZl >= newZl) return;

        this.curZhanLi = newZl;
        this.addZl = newZl - curZl;
        this.tempAddZl = 0;
        this.showZl = true;
        NGUITools.SetActive(zhanli, true);
        zhanli.alpha = 1;
        zhanli.transform.localPosition = new Vector3(24, -130, 0);

        if (!IsOpened)
        {
            OpenView();
        }
    }

    /// <summary>
    /// 根据数值添加一个属性信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void ShowAttributeTips(AttributType type, int value)
    {
        ShowAttributeTips(type, value, defPoint);
    }

    /// <summary>
    /// 根据数值添加一个属性信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void ShowAttributeTips(AttributType type, int value, Vector2 point)
    {
        // Zero or negative differences are dropped, so a stat that fell produces no tip.
        if (value <= 0) return;

        string content = null;
        switch (type)
        {
            case AttributType.HP:
                content = LanguageManager.GetWord("AttributeTipsView_100");
                break;
            case AttributType.ATT:
                content = LanguageManager.GetWord("AttributeTipsView_200");
                break;
            case AttributType.DEF:
                content = LanguageManager.GetWord("AttributeTipsView_300");
                break;
            case AttributType.HIT:
                content = LanguageManager.GetWord("AttributeTipsView_400");
                break;
            case AttributType.DODGE:
                content = LanguageManager.GetWord("AttributeTipsView_500");
                break;
            case AttributType.CRIT:
                content = LanguageManager.GetWord("AttributeTipsView_600");
                break;
            case AttributType.FLEX:
                content = LanguageManager.GetWord("AttributeTipsView_700");
                break;
            case AttributType.ATT_GOLD:
                content = LanguageManager.GetWord("AttributeTipsView_800");
                break;
            case AttributType.ATT_WOOD:
                content = LanguageManager.GetWord("AttributeTipsView_900");
                break;
            case AttributType.ATT_WATER:
                content = LanguageManager.GetWord("AttributeTipsView_1000");
                break;
            case AttributType.ATT_FIRE:
                content = LanguageManager.GetWord("AttributeTipsView_1100");
                break;
            case AttributType.ATT_EARTH:
                content = LanguageManager.GetWord("AttributeTipsView_1200");
                break;
            case AttributType.DEF_GOLD:
                content = LanguageManager.GetWord("AttributeTipsView_1300");
                break;
            case AttributType.DEF_WOOD:
                content = LanguageManager.GetWord("AttributeTipsView_1400");
                break;
            case AttributType.DEF_WATER:
                content = LanguageManager.GetWord("AttributeTipsView_1500");
                break;
            case AttributType.DEF_FIRE:
                content = LanguageManager.GetWord("AttributeTipsView_1600");
                break;
            case AttributType.DEF_EARTH:
                content = LanguageManager.GetWord("AttributeTipsView_1700");
                break;
            default:
                return;
        }

        // Text is the localized attribute name followed by "+value", always green.
        AttributMsg msg = new AttributMsg();
        content = content + "+" + value;
        msg.color = ColorConst.GREEN_COLOR;
        msg.msg = content;
        msg.point = point;
        msgQueue.Enqueue(msg);

        // Opening the view is what lets Update drain the queue.
        if (!IsOpened)
        {
            OpenView();
        }
    }

    /// <summary>
    /// The prefab's "Label" child becomes the template and first pool entry; it and the counter
    /// stay hidden until used.
    /// </summary>
    protected override void Init()
    {
        attLabel = FindChild("Label");
        zhanli = FindInChild<UILabel>("zhanli");
        NGUITools.SetActive(zhanli, false);
        attLabel.SetActive(false);
        msgObjs.Add(attLabel);
    }

    bool isStart = false;
    /// <summary>
    /// Enables UpdateMeAttribute and records the current stats and fight power as the baseline.
    /// </summary>
    public void Start()
    {
        isStart = true;
        setValue();
        curZhanLi = MeVo.instance.FightPoint;
    }

    public void Stop()
    {
        isStart = false;
    }

    private uint Hp;
    private uint Att;
    private uint Def;
    private uint Hit;
    private uint Dodge;
    private uint Crit;
    private uint Flex;
    private uint HurtRe;

    private uint AttGold;
    private uint AttWood;
    private uint AttWater;
    private uint AttFire;
    private uint AttEarth;

    private uint DefGold;
    private uint DefWood;
    private uint DefWater;
    private uint DefFire;
    private uint DefEarth;

    /// <summary>
    /// Copies the player's current stats so the next UpdateMeAttribute reports only later changes.
    /// </summary>
    void setValue()
    {
        Hp = MeVo.instance.Hp;
        Att = MeVo.instance.Att;
        Def = MeVo.instance.Def;
        Hit = MeVo.instance.Hit;
        Dodge = (uint)MeVo.instance.Dodge;
        Crit = MeVo.instance.Crit;
        Flex = MeVo.instance.Flex;
        HurtRe = MeVo.instance.HurtRe;

        AttGold = MeVo.instance.AttGold;
        AttWood = MeVo.instance.AttWood;
        AttWater = MeVo.instance.AttWater;
        AttFire = MeVo.instance.AttFire;
        AttEarth = MeVo.instance.AttEarth;

        DefGold = MeVo.instance.DefGold;
        DefWood = MeVo.instance.DefWood;
        DefWater = MeVo.instance.DefWater;
        DefFire = MeVo.instance.DefFire;
        DefEarth = MeVo.instance.DefEarth;
    }

    /// <summary>
    /// Does nothing before Start or after Stop. Calls run in this order, so tips queue and appear
    /// from HP first to ATT last; the snapshot is refreshed at the end so a gain is reported only
    /// once.
    /// </summary>
    public void UpdateMeAttribute()
    {
        if (!isStart) return;

        ShowZhanLi(curZhanLi, MeVo.instance.FightPoint);
        ShowAttributeTips(AttributType.HP, (int)(MeVo.instance.Hp - Hp));
        ShowAttributeTips(AttributType.HIT, (int)(MeVo.instance.Hit - Hit));
        ShowAttributeTips(AttributType.FLEX, (int)(MeVo.instance.Flex - Flex));
        ShowAttributeTips(AttributType.DODGE, (int)(MeVo.instance.Dodge - (int)Dodge));

        ShowAttributeTips(AttributType.DEF_WOOD, (int)(MeVo.instance.DefWood - DefWood));
        ShowAttributeTips(AttributType.DEF_WATER, (int)(MeVo.instance.DefWater - DefWater));
        ShowAttributeTips(AttributType.DEF_GOLD, (int)(MeVo.instance.DefGold - DefGold));
        ShowAttributeTips(AttributType.DEF_FIRE, (int)(MeVo.instance.DefFire - DefFire));
        ShowAttributeTips(AttributType.DEF_EARTH, (int)(MeVo.instance.DefEarth - DefEarth));

        ShowAttributeTips(AttributType.DEF, (int)(MeVo.instance.Def - Def));

        ShowAttributeTips(AttributType.CRIT, (int)(MeVo.instance.Crit - Crit));

        ShowAttributeTips(AttributType.ATT_WOOD, (int)(MeVo.instance.AttWood - AttWood));
        ShowAttributeTips(AttributType.ATT_WATER, (int)(MeVo.instance.AttWater - AttWater));
        ShowAttributeTips(AttributType.ATT_GOLD, (int)(MeVo.instance.AttGold - AttGold));
        ShowAttributeTips(AttributType.ATT_FIRE, (int)(MeVo.instance.AttFire - AttFire));
        ShowAttributeTips(AttributType.ATT_EARTH, (int)(MeVo.instance.AttEarth - AttEarth));

        ShowAttributeTips(AttributType.ATT, (int)(MeVo.instance.Att - Att));

        setValue();
    }

    public override void Update()
    {
        // Cleared by any pending or running animation; if it stays true the view closes at the end
        // of this frame.
        bool hasLabel = true;

        //当提示列表有数据并且显示对象满足条件时，取拖入队列中一个数据来显示
        if (msgQueue.Count > 0 && Time.time >= nextTime)
        {
            hasLabel = false;
            nextTime = Time.time + 0.5f;
            AttributMsg msg = msgQueue.Dequeue() as AttributMsg;
            GameObject attObj = null;
            // Reuses the first hidden label; only if all are visible is a new clone of the
            // template added to the pool.
            foreach (GameObject obj in msgObjs)
            {
                if (!obj.activeInHierarchy)
                {
                    attObj = obj;
                    break;
                }
            }


            if (attObj == null)
            {
                attObj = NGUITools.AddChild(this.gameObject, attLabel);
                msgObjs.Add(attObj);
            }

            UILabel label = attObj.GetComponent<UILabel>();
            label.alpha = 1;
            label.text = msg.msg;
            label.color = msg.color;
            attObj.transform.localPosition = new Vector3(msg.point.x, msg.point.y);
            attObj.SetActive(true);
        }

        //向上飘动滚动，文字颜色逐渐透明，到最后关闭显示
        for (int i = 0; i < msgObjs.Count; i++)
        {
            GameObject attObj = msgObjs[i];

            if (attObj.activeInHierarchy)
            {
                hasLabel = false;
                Vector3 p = attObj.transform.localPosition;
                p.y += 1;
                attObj.transform.localPosition = p;
                UILabel label = attObj.GetComponent<UILabel>();
                float curAlpha = label.alpha -= 0.03f;

                if (curAlpha <= 0)
                {
                    attObj.SetActive(false);
                }
            }
        }


        // Counter phase: while the shown value differs from the gain it steps every 0.03 seconds;
        // once equal it holds for 1 second, then rises 10 units and loses 0.1 alpha per frame
        // until hidden.
        if (showZl)
        {
            hasLabel = false;
            if (tempAddZl == addZl)
            {
                if (Time.time >= overTime)
                {
                    Vector3 p = zhanli.transform.localPosition;
                    p.y += 10;
                    zhanli.transform.localPosition = p;
                    float curAlpha = zhanli.alpha -= 0.1f;

                    if (curAlpha <= 0)
                    {
                        showZl = false;
                        NGUITools.SetActive(zhanli, false);
                    }
                }
            }
            else
            {
                if (Time.time >= nextTime_zl)
                {
                    nextTime_zl = Time.time + 0.03f;
                    uint temp = 0;
                    string str = string.Empty;
                    // The "+" prefix is added while the shown value is below the target.
                    if (addZl > tempAddZl)
                    {
                        str = "+";
                    }
                    // Moves each decimal digit, up to ten places, one step toward the target
                    // digit. Example with addZl 250 from 0: ones 0=0 stays, tens 0→1, hundreds 0→2
                    // gives 110; then 220, 230, 240, 250.
                    for (int i = 0; i < 10; i++)
                    {
                        double num = System.Math.Pow(10, i);
                        uint add = (uint)(addZl / num);
                        uint cur = (uint)(tempAddZl / num);
                        // Stops once neither number has digits left at this place.
                        if (add == 0 && cur == 0)
                        {
                            break;
                        }
                        else
                        {
                            add = add % 10;
                            cur = cur % 10;
                            if (add == cur)
                            {
                                temp += (uint)(add * num);
                            }
                            else if (add > cur)
                            {
                                // Digit one below the target is raised by one at this place.
                                temp += (uint)(cur + 1) * (uint)(num);
                            }else
                            {
                                temp += (uint)(cur - 1) * (uint)(num);
                            }
                        }
                    }
                    tempAddZl = temp;
                    zhanli.text = str+tempAddZl;
                    // Target reached: start the 1-second hold before fading.
                    if (addZl == tempAddZl)
                    {
                        overTime = Time.time + 1;
                    }
                }
            }
        }

        if (hasLabel)
        {
            CloseView();
        }
    }

    /// <summary>
    /// Drops the pool references and any tips still waiting.
    /// </summary>
    public override void Destroy()
    {
        msgObjs.Clear();
        msgQueue.Clear();
    }
}
