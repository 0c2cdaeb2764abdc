/*
 * Shows one five-element trial card: its wave progress, an enter button and a monster model loaded
 * asynchronously into the card. Set fills the card from a PTrialInfo. A trial is treated as
 * finished when wave exceeds waveSum, and then the enter button is hidden, the shade and kill
 * marker are shown and the model is tinted gray. Entering first opens the trump choice view, and
 * its callback then switches to the trial map. Each frame, Update hides the model while the card
 * lies near the edges of the UI camera's viewport.
 */
using com.game.module.effect;
using System;
using UnityEngine;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using com.game.manager;
using com.game.utils;
using com.game.Public.Message;
using Com.Game.Module.Guild;
using com.game.vo;
using com.game.data;
using com.game.module.map;
using com.game.module.test;
using com.game.module.SystemData;
using Proto;
using PCustomDataType;
using Com.Game.Module.Trump;
using Com.Game.Module.GuardShengZong;
using Com.Game.Module.FiveRefine;

public class FiveRefineItem: MonoBehaviour
{
    public BaseDisplay display;

    /// <summary>
    /// Can be null after Set. Set then returns early and leaves the widgets unchanged.
    /// </summary>
    public PTrialInfo RefineVo { get; set; }
    Camera uiCamera;
    GameObject jisha;
    GameObject modelBg;
    GameObject shade;
    UISlider sldWave;
    UILabel labWave;
    Button btnEnter;
    UISprite sprFive;
    Button btnQuestion;
    GameObject tips;
    /// <summary>
    /// Guards the child lookups so they happen once. Init can still be called again to reset IsOpen
    /// and rewire the handlers.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// 1-based. LoadMonsterCallback reads RefineMonsterScales at RefineIndex - 1, so values 1 to 5
    /// match the five entries there.
    /// </summary>
    public int RefineIndex = 1;
    public bool IsFightMap { get; set; }
    public static int OnCenterIndex { get; set; }
    public bool IsOpen { get; set; }

    private void Start()
    {
        if (!isInit) Init();
    }

    public void Init()
    {
        if (!isInit)
        {
            uiCamera = Singleton<MapControl>.Instance.MyCamera.UiCamera;
            jisha = NGUITools.FindChild(gameObject, "kill");
            modelBg = NGUITools.FindChild(gameObject, "juesebg");
            shade = NGUITools.FindChild(gameObject, "shade2");
            labWave = NGUITools.FindInChild<UILabel>(gameObject, "sldWave/wave");
            sldWave = NGUITools.FindInChild<UISlider>(gameObject, "sldWave");
            btnEnter = NGUITools.FindInChild<Button>(gameObject, "btn_enter");
            btnQuestion = NGUITools.FindInChild<Button>(gameObject, "pic");
            sprFive = NGUITools.FindInChild<UISprite>(gameObject, "five");
            tips = NGUITools.FindChild(gameObject, "tips");
            // The tooltip starts hidden and is shown only while the question button is held down.
            tips.SetActive(false);
        }
        IsOpen = false;
        isInit = true;
        // Handlers are assigned, not added, so repeated Init calls replace them rather than
        // stacking them.
        btnQuestion.onPress = onBtnQuestinPress;
        btnEnter.onClick = EnterOnClick;
    }

    void EnterOnClick(GameObject obj)
    {
        Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnFiveRefine, choiceTrumpBack);
    }

    private void choiceTrumpBack(){
        // A wave of 0 is sent as 1. For example, wave 0 with waveSum 10 reports wave 1 of 10
        // before the scene change.
        Singleton<GuardMode>.Instance.UpdateWaveInfo((ushort)(RefineVo.wave == 0 ? 1 : RefineVo.wave), RefineVo.waveSum);
        Singleton<MapMode>.Instance.changeScene(RefineVo.mapid, false, 5f, 1.8f);
    }
    
    private void onBtnQuestinPress(GameObject go, bool state)
    {
        // The map description is loaded only on press. The release (state false) just hides the
        // tips.
        if (state)
        {
            SysMapVo vo = BaseDataMgr.instance.GetMapVo((uint)this.RefineVo.mapid);
            NGUITools.FindInChild<UILabel>(tips, "txt").text = vo.desc;
        }
        tips.SetActive(state);
    }

    //具体一个试炼信息
    public void Set(int id, uint monsterId, PTrialInfo vo)
    {
        RefineIndex = id;
        RefineVo = vo;
        if (RefineVo == null)
        {
            return;
        }
        sprFive.spriteName = com.game.Public.UICommon.UIUtils.GetFiveImageName(RefineIndex);
        // The slider shows progress as a fraction: wave 3 of waveSum 10 gives 0.3.
        sldWave.value = (float)RefineVo.wave / RefineVo.waveSum;
        // When wave is past waveSum, the label shows the finished text. For example, wave 11 of 10
        // shows the finished text, and wave 10 of 10 still shows "10/10".
        if (RefineVo.wave > RefineVo.waveSum)
        {
            labWave.text = LanguageManager.GetWord("FiveRefineItem_100");
        }
        else
        {
            labWave.text = LanguageManager.GetWord("FiveRefineItem_200") + RefineVo.wave + "/" + RefineVo.waveSum;
        }
        if (RefineVo.waveSum < RefineVo.wave)
        {
            btnEnter.SetActive(false);
            shade.SetActive(true);
            jisha.SetActive(true);
        }
        else
        {
            btnEnter.SetActive(true);
            shade.SetActive(false);
            jisha.SetActive(false);
        }
        // The first Set creates the model, and later Sets only retint it. The model parents under
        // modelBg until loading finishes, and then the callback moves it to modelContainer.
        if (display == null)
        {
            MonsterVo vo1 = new MonsterVo();
            vo1.Type = (int)MonsterType.DIS_Refine;
            vo1.monsterId = monsterId;
            vo1.Name = "monster";
            vo1.CurHp = 100000;
            // The callback captures vo1 and reads its MonsterVO.model_radio only when loading
            // finishes.
            vo1.ModelLoadCallBack = (dp) => { LoadMonsterCallback(dp, vo1.MonsterVO.model_radio); };
            display = MonsterDisplay.CreateMonster(vo1);
            display.GoBase.transform.parent = modelBg.transform;
        }else
        {
            if (RefineVo.waveSum < RefineVo.wave)
            {
                ModelEffectManager.ShowSpriteColorEffect(display.GoCloth, Color.gray);
            }
            else
            {
                ModelEffectManager.ShowSpriteColorEffect(display.GoCloth, Color.white);
            }
        }
    }
    public void Destroy()
    {
        if (display != null)
        {
            display.Dispose();
            display = null;
        }
    }

    private void LoadMonsterCallback(BaseDisplay display, int model_radio)
    {
		// If the five-refine view closed while the model was loading, the new display is disposed
		// and this.display is cleared, so Update and Destroy do not touch it.
		if (!Singleton<FiveRefineView>.Instance.IsOpened) {
			display.Dispose();//不显示
			this.display = null;
			return;
		}
        display.GoBase.transform.parent = NGUITools.FindChild(gameObject, "modelContainer").transform;
        NGUITools.SetLayer(display.GoBase, LayerMask.NameToLayer("Viewport"));
        display.GoBase.transform.localPosition = Vector3.zero;
        // The final scale is the per-trial scale times model_radio over 100. For example,
        // RefineIndex 2 gives 120, and with model_radio 100 the result is 120 * 100 * 0.01 = 120.
        float scale = Singleton<FiveRefineMode>.Instance.RefineMonsterScales[RefineIndex - 1];
        display.GoBase.transform.localScale = new Vector3(scale,scale,scale) * model_radio * 0.01f;
        display.ChangeDire((int)Direction.SE);
        //destroy monsterAiController
        var ai = display.Controller.gameObject.GetComponent<com.u3d.bases.controller.MonsterAiController>();
        if (null != ai)
        {
            UnityEngine.Object.Destroy(ai);
        }
        // Same tint rule as Set, applied here because the model did not exist when Set first ran.
        if (RefineVo.waveSum < RefineVo.wave)
        {
            ModelEffectManager.ShowSpriteColorEffect(display.GoCloth, Color.gray);
        }
        else
        {
            ModelEffectManager.ShowSpriteColorEffect(display.GoCloth, Color.white);
        }
    }

    void Update()
    {
        if (uiCamera == null)
        {
            return;
        }
        // mX is the card's horizontal viewport position minus 0.5, where 0 is the screen center.
        float mX = uiCamera.WorldToViewportPoint(transform.position).x - 0.5f;
        if (display != null && display.GoBase != null)
        {
            // The model is visible only when the card lies between 10 and 90 percent of the
            // viewport width. For example, a card at viewport x 0.95 gives mX 0.45 and is hidden.
            display.GoBase.SetActive(mX >= -0.4f && mX <= 0.4f);
        }
    }

    public delegate void VoidDelegate(GuildBossItem cti);
}
