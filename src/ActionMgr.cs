/*
 * Plays a character's legacy Unity animations and keeps an integer action state in step with the
 * clip name that is playing. The static initActData builds a shared table of roles from loaded
 * data. Each clip in it carries timed events and rules for switching to another clip.
 * InitAnimation picks a role, resets the character to idle and attaches those events to the clips
 * once. SetState records a requested state and may switch clips when a rule of the current clip
 * matches it. Clip events can also switch clips mid-play through CheckStateString, and
 * PlayAnimation handles city variants, suffixed clip variants and the wing animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.game.vo;

[RequireComponent(typeof(ActionEventController))]
public class ActionMgr : MonoBehaviour
{

	/// <summary>
	/// Maps the two float clip names to hit clip names; the static constructor fills it once per
	/// type load.
	/// </summary>
	private static Dictionary<String, String> ReplaceClip = new Dictionary<string, string> ();

	static ActionMgr ()
	{
        ReplaceClip.Add("float","hit");
        ReplaceClip.Add("float2", "hit2");
	}

    /// <summary>
    /// Selects the clip variant: 0 plays the plain name, 1 appends "_r", and any other value N
    /// appends "_r" plus N, so 2 turns "attack1" into "attack1_r2". PlayAnimation,
    /// CurrAnimationTime, getAnimationLength and CurrAnimationLength all follow this rule.
    /// </summary>
    public int isRAction = 0;

	/// <summary>
	/// Digit in the wing clip names, so 1 gives "idel_01" and "run_01".
	/// </summary>
	public int WingRole = 1;//翅膀类型


	/// <summary>
	/// While null, all wing playback is skipped; InitAnimation resets it to null.
	/// </summary>
	public Animation WingAnimation = null;

	//角色列表,缓存切换动作
	private static Dictionary<String, ARole> roleList = new Dictionary<string, ARole> ();

	//动作状态
	private static Dictionary<String, int> ClipState = new Dictionary<String, int> {
		{ "idel",			ActionState.IDLE },
		{ "run",			ActionState.RUN },
		{ "idel_city",		ActionState.IDLE },
		{ "run_city",		ActionState.RUN },
		{ "roll",			ActionState.ROLL },
		{ "attack1",		ActionState.ATTACK1 },
		{ "attack2",		ActionState.ATTACK2 },
		{ "attack3",		ActionState.ATTACK3 },
		{ "attack4",		ActionState.ATTACK4 },
		{ "skill1",			ActionState.SKILL1 },
		{ "skill2",			ActionState.SKILL2 },
		{ "skill3",			ActionState.SKILL3 },
		{ "skill4",			ActionState.SKILL4 },
		{ "die",			ActionState.DEATH },
		{ "hit",			ActionState.HURT1 },
		{ "hit2",			ActionState.HURT2 },
		{ "hitfly",			ActionState.HITFLY},
		{ "hitdown",		ActionState.HURTDOWN},
		{ "standup",		ActionState.STANDUP},
		{ "victory",		ActionState.Win},
		{ "float",			ActionState.FLOAT},
		{ "float2",			ActionState.FLOAT2},
		{ "born",			ActionState.BORN},
		{ "arder1",			ActionState.ARDER1},
		};
	/// <summary>
	/// State derived from the current clip name; only the CurClipName setter changes it.
	/// </summary>
	public int _state;
	public String _curClipName;

	/// <summary>
	/// The state last requested through SetState. CheckState_ compares rules against this value,
	/// and it becomes State when the current clip name has no ClipState entry.
	/// </summary>
	private int _tempState;

	/// <summary>
	/// Static and shared by every instance, so a clip used by several characters gets its events
	/// added only once.
	/// </summary>
	public  static List<Int32> clipHashList = new List<Int32>();
	ARole aRole;

	private ActionEventController acEventController;
	void Start ()
	{
		acEventController = GetComponent<ActionEventController>();
		// Random.Range with ints excludes the maximum, so the countdown starts between 10 and 14.
		next_Arder = UnityEngine.Random.Range(10, 15);
	}

	public string CurClipName {
		get {
			return _curClipName;
		}

		// The name is stored before its "_r" suffix is added, so "run_city" yields RUN. A name
		// missing from ClipState falls back to the requested state.
		private set {
			_curClipName = value;
            if (!string.IsNullOrEmpty(_curClipName) && ClipState.ContainsKey(_curClipName))
            {
                State = ClipState[_curClipName];
            }
            else
            {
                State = _tempState;
            }
		}
	}

    public int State
    {
        get
        {
            return _state;
        }
        private set
        {
            _state = value;
        }
    }

    public int TempState
    {
        get
        {
            return _tempState;
        }
    }

	//初始化动作数据
	public static void initActData (object data)
	{
        // Clearing first lets the data be loaded again without roleList.Add throwing on an
        // existing id.
        roleList.Clear();
		ActionDataVo ad = (ActionDataVo)data;
		Dictionary<string, object> dc = ad.roleList;
		ICollection keys = dc.Keys;
		foreach (string key in keys) {
			ARoleVo arv = (ARoleVo)dc [key];
			ARole ar = new ARole ();
			ar.id = key;
			Dictionary<String, object> dActs = arv.Astates;
			foreach (string key2 in dActs.Keys) {
				AState aS = new AState ();
				AStateVo state = dActs [key2] as AStateVo;
				aS.name = state.name;

				//把动作事件加进来
				foreach (AEventVo item in state.AEvents) {
					AEvent ae = new AEvent ();
					// Event times arrive in hundredths of the clip length, so 50 becomes 0.5.
					// InitAnimation later multiplies this by the clip length, so on a 2 s clip the
					// event fires at 1 s.
					ae.time = item.time / 100f;
					ae.intParameter = item.intParameter;
					ae.stringParameter = item.stringParameter;
					if (item.aEventChange != null) {
                        // Packs the switch rule as "eqType,value,actionId", the exact format
                        // CheckStateString splits back. The event then calls CheckStateString
                        // instead of a function from the list.
                        ae.stringParameter = item.aEventChange.eqType + "," + item.aEventChange.value + "," + item.aEventChange.actionId;
						ae.functionName = "CheckStateString";
					} else {
						// functionIndex indexes the shared list of function names in the loaded
						// data.
						ae.functionName = ad.functionList [item.functionIndex];
					}
					aS.AEvents.Add (ae);
				}


				//判断切换的状态
				foreach (AEventStateCheckVo item in state.AEventChanges) {
					aS.AEventChanges.Add (item);
				}



				ar.Astates.Add (key2, aS);
			}
			roleList.Add (key, ar);
		}
	}

	/// <summary>
	/// 初始化角色的动作
	/// </summary>
	public bool InitAnimation (string id)
	{
		// An unknown id leaves the previous role in place and reports failure.
		if (!roleList.ContainsKey (id))
			return false;
		aRole = roleList [id];


		//动作重置
		CurClipName = "idel";
		// Plays idle directly, skipping the switch rules, city variant and suffix handling in
		// PlayAnimation.
		animation.Play ("idel");  
        // The reset comes after CurClipName is set, but "idel" is in ClipState, so State is IDLE
        // either way.
        _tempState = 0;


        isRAction = 0;
		WingAnimation = null;
		WingRole = 1;
        foreach (AnimationState been in animation)
        {
            String name = been.name;
            // Cuts "_r" and everything after it, so "attack1_r2" uses the events defined for
            // "attack1".
            if (name.IndexOf("_r") != -1)
                name = name.Substring(0, name.IndexOf("_r"));
            if (!aRole.Astates.ContainsKey(name))
                continue;
            AState aS = aRole.Astates[name];
            if (aS == null)
                continue;
            // Keyed on the clip's hash, so a clip that another object has already registered gets
            // no duplicate events.
            if (clipHashList.Contains(been.clip.GetHashCode()))
            {
                continue;
            }
            clipHashList.Add(been.clip.GetHashCode());
            foreach (AEvent item in aS.AEvents)
            {
                AnimationEvent a = new AnimationEvent();
                // Turns the stored fraction into seconds for this clip.
                a.time = been.length * item.time;
                a.functionName = item.functionName;
                a.intParameter = item.intParameter;
                a.stringParameter = item.stringParameter;
                been.clip.AddEvent(a);
            }
        }

		return true;
	}

	/// <summary>
	/// Before playing, walks the target clip's switch rules in order against the requested state;
	/// the first match redirects recursively to its actionId. A matching rule that points back to
	/// the same clip ends the walk and plays the clip as asked.
	/// </summary>
	private void PlayAnimation (string clipName)
	{
        if (aRole.Astates.ContainsKey(clipName))
        {
            AState aS = aRole.Astates[clipName];
            foreach (AEventStateCheckVo item in aS.AEventChanges)
            {
                if (CheckState_(item))
                {
                    if (item.actionId.Equals(clipName))
                    {
                        break;
                    }
                    PlayAnimation(item.actionId);
                    return;
                }
            }
        }


        // Stops every clip so only the new one plays.
        animation.Stop();

        if (WingAnimation != null)
		{
            // The wing is given idel for arder1, while the body still plays arder1.
            if (clipName == "arder1")
            {
                clipName = "idel";
            }
            WingPlay(clipName);
        }
		// The city substitution happens after the wing call, so the wing sees plain "idel" or
		// "run".
		if (this.isCity)
		{
			if (clipName.Equals("idel"))
			{
				clipName = "idel_city";
			}
			else if (clipName.Equals("run"))
			{
				clipName = "run_city";
			}
		}
        if (isRAction == 0)
        {
            animation.Play(clipName);
        }
        else if (isRAction == 1)
        {
            animation.Play(clipName + "_r");
        }
        else
        {
            animation.Play(clipName + "_r" + isRAction);
        }
		// Set after playing so that State follows the clip actually chosen, including the city
		// variant.
		CurClipName = clipName;


	}

    /// <summary>
    /// With no argument it replays the wing for the current clip. "die" stops the wing and hides
    /// its effect, and run clips play "run_0N". Every other clip plays "idel_0N" with the effect
    /// shown.
    /// </summary>
    public void WingPlay(String clipName = null)
    {
	    if (WingAnimation == null)
	    {
	        return;
	    }
	    if (clipName == null)
        {
            clipName = CurClipName;
        }	    
	    if (clipName == "die")
	    {
	        if (acEventController != null && acEventController.MeControler != null && acEventController.MeControler.Me != null)
	        {
	            acEventController.MeControler.Me.IsShowWingEffect = false;
	        }
	        WingAnimation.Stop();
	        return;
	    }

	    if (acEventController != null && acEventController.MeControler != null && acEventController.MeControler.Me != null)
	    {
	        acEventController.MeControler.Me.IsShowWingEffect = true;
	    }
        string clipName2 = "idel_0" + WingRole;
	    if (clipName == "run" || clipName == "run_city")
        {
            clipName2 = "run_0" + WingRole;
        }
	    WingAnimation.Play(clipName2);
    }

    void OnEnable()
    {
        // Resumes the wing clip that matches the current body clip when the object is re-enabled.
        WingPlay(null);
    }
	//检测状态
	private void CheckStateString (string st)
	{
		// Expects the three-part text built in initActData; Enum.Parse and int.Parse throw on
		// anything else.
		string[] items = st.Split (',');
		AEventStateCheckVo vo = new AEventStateCheckVo ();
		vo.eqType = (EqualsType)Enum.Parse (typeof(EqualsType), items [0]);
		vo.value = int.Parse (items [1]);
		vo.actionId = items [2];

		// The switch happens only if the rule still holds for the requested state when the event
		// fires.
		if (CheckState_ (vo)) {
			PlayAnimation (vo.actionId);
		}
	}

	//检测状态
	private bool CheckState_ (AEventStateCheckVo ac)
	{
		// Compares the requested state, not the playing one. For example, Less with value 3
		// matches IDLE, RUN and ROLL (0, 1, 2); an unhandled eqType matches nothing.
		switch (ac.eqType) {
		case EqualsType.Equals:
			if (_tempState == ac.value) {
				return true;
			}
			break;
		case EqualsType.Less:
			if (_tempState < ac.value) {
				return true;
			}
			break;
		case EqualsType.Greater:
			if (_tempState > ac.value) {
				return true;
			}
			break;  
		case EqualsType.NotEqual:
			if (_tempState != ac.value) {
				return true;
			}
			break;  
		}
		return false;
	}

	/// <summary>
	/// 设置游戏状态
	/// </summary>
	/// <param name="state_">State_.</param>
	public bool SetState (int state_)
	{

		// Asking again for the current requested state does nothing and returns false.
		if (_tempState == state_)
			return false;
		if (null == aRole.Astates)
			return false;
        // An inactive object accepts only RUN and IDLE.
        if (!gameObject.activeSelf && state_ != ActionState.RUN && state_ != ActionState.IDLE)
        {
            return false;
        }

		// Stored before the rules run so CheckState_ sees the new value.
		_tempState = state_;

		// A clip changes only if a rule of the current clip matches. Otherwise the state is just
		// recorded, and a clip event or a later call acts on it.
		if (aRole.Astates.ContainsKey (CurClipName)) {
			AState aS = aRole.Astates [CurClipName];
			
			//判断切换的状态
			foreach (AEventStateCheckVo item in aS.AEventChanges) {
				if (CheckState_ (item)) {
					PlayAnimation (item.actionId);
					return true;
				}
			}
		}

		return true;
	}
	/// <summary>
	/// Shared by speed and speedAll.
	/// </summary>
	float _speed =1f;
	/// <summary>
	/// 动作速度调整
	/// </summary>
	public float speed {
		get {
			return _speed;
		}
		set {
			// Because speedAll writes the same field, setting speed to the value speedAll just set
			// skips the update to the hit clips.
			if (_speed == value)
				return;
			_speed = value;
			foreach (AnimationState been in animation) {
                // Only the two hit clips take this speed; speedAll applies it to every clip.
                if (been.name == "hit" || been.name == "hit2")
                {
                    been.speed = value;
                }
			}
		}
	}

    /// <summary>
    /// 动作速度调整全部
    /// </summary>
    public float speedAll
    {
        set
        {
            if (_speed == value)
                return;
            _speed = value;
            foreach (AnimationState been in animation)
            {
                been.speed = value;
            }
        }
    }

    /// <summary>
    /// 获取当前动作的时间
    /// </summary>
    /// <returns></returns>
    public float CurrAnimationTime()
    {
        // An empty clip name gives 0; the clip lookup follows the isRAction suffix rule.
        if (!string.IsNullOrEmpty(CurClipName))
        {
            if (isRAction == 0)
            {
                return animation[CurClipName].time;
            }
            if (isRAction == 1)
            {
                return animation[CurClipName + "_r"].time;
            }
            return animation[CurClipName + "_r" + isRAction].time;
        }
        return 0;
    }

    /// <summary>
    /// 获取动作时间
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public float getAnimationLength(int state)
    {
        // Several names can share a state: IDLE has both "idel" and "idel_city", and the first one
        // found is used. A state with no name gives 1, while the string overload gives 0 for a
        // missing clip.
        foreach (String key in ClipState.Keys)
        {
            if (ClipState[key] == state)
            {
                return getAnimationLength(key);
            }
        }
        return 1;
    }

    /// <summary>
    /// 对应的动作名是否存在
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public bool HasAnimation(String clipName)
    {
        foreach (AnimationState been in animation)
        {
            // Exact match, so a suffixed clip must be asked for by its full name.
            if (been.name == clipName)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasAnimation(int state)
    {
        foreach (AnimationState been in animation)
        {
            // Only clip names listed in ClipState count, so "_r" variants never match a state
            // here.
            if (ClipState.ContainsKey(been.name) && ClipState[been.name] == state)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取动作时间
    /// </summary>
    /// <param name="ClipName"></param>
    /// <returns></returns>
    public float getAnimationLength(string ClipName)
    {
        if (!string.IsNullOrEmpty(ClipName))
        {
            AnimationState animationState = null;
            if (isRAction == 0)
            {
                animationState = animation[ClipName];
            }
            else if (isRAction == 1)
            {
                animationState = animation[ClipName + "_r"];
            }
            else
            {
                animationState = animation[ClipName + "_r" + isRAction];
            }
            // Missing when the suffixed variant doesn't exist, in which case the length is 0.
            if (animationState != null)
            {
                return animationState.length;
            }
        }
        return 0;
    }

	public float CurrAnimationLength ()
	{
		if (!string.IsNullOrEmpty (CurClipName)) {
            if (isRAction == 0)
            {
                return animation[CurClipName].length;
            }
            if (isRAction == 1)
            {
                return animation[CurClipName + "_r"].length;
            }
            return animation[CurClipName + "_r" + isRAction].length;
		}
		return 0;
	}
	/// <summary>
	/// 动作开始播放的条件
	/// </summary>
	public void SetCullingType (AnimationCullingType cullingType)
	{
		animation.cullingType = cullingType;
	}

	//强制浮空俩动作
	public void SetFloatImmediately ()
	{
		// SetState may already switch clips through a rule; float is then played anyway, though
		// float's own rules can still redirect it.
		SetState (ActionState.FLOAT);
		PlayAnimation ("float");
	}

	//强制击飞俩动作
	public void SetHurtFlyImmediately ()
	{
		SetState (ActionState.HITFLY);
		PlayAnimation ("hitfly");
	}

    // 根据动作名强行播放动作
    public void SetImmediately(string actionName)
    {
        // Names missing from ClipState are ignored.
        if (!ClipState.ContainsKey(actionName))
        {
            return;
        }
        SetState(ClipState[actionName]);
        PlayAnimation(actionName);
    }

    private bool isCity = false;
    public void CheckIsShowCityState(int roleType, int mapType)
    {
        // City variants are used only for role type 100 on map type 1.
        if (roleType == 100 && mapType == 1)
        {
            isCity = true;
        }
        else
        {
            isCity = false;
        }
        // When idle, replays idle so the city variant is picked up or dropped at once.
        if (State == 0)
        {
            PlayAnimation("idel");
        }
        
    }

    private int next_Arder;
    private void PlayArder()
    {
        // Each call counts down; at zero it requests ARDER1 and restarts the count at 10–14.
        next_Arder--;
        if (next_Arder <= 0)
        {
            next_Arder = UnityEngine.Random.Range(10, 15);
            this.SetState(ActionState.ARDER1);
        }
    }
}

/// <summary>
/// 角色
/// </summary>
class ARole
{
	public String id { get; set; }

	//动作数据
	public Dictionary<string,AState> Astates = new Dictionary<string, AState> ();
}

//动作事件
class AState
{
	//动作名称 目的方便转换
	public String name { get; set; }

	/// <summary>
	/// Event times are fractions of clip length, converted from hundredths in initActData.
	/// </summary>
	public List<AEvent> AEvents = new List<AEvent> ();
	/// <summary>
	/// Checked in list order; the first rule that matches decides the switch.
	/// </summary>
	public List<AEventStateCheckVo> AEventChanges = new List<AEventStateCheckVo>();
    
}

class AEvent
{
	public float time { get; set; }

	public string functionName { get; set; }

	public int intParameter { get; set; }

	public string stringParameter { get; set; }
}

/// <summary>
/// 动作状态的索引  具体状态要在这里赋值
/// </summary>
public class ActionState{
	/// <summary>
	/// These values are what ClipState maps clip names to, and what State and SetState carry.
	/// </summary>
	public const int IDLE = 	0;
	public const int RUN = 		1;
	public const int ROLL = 	2;
	public const int ATTACK1 = 	3;
	public const int ATTACK2 = 	4;
	public const int ATTACK3 = 	5;
	public const int ATTACK4 = 	6;
	public const int SKILL1 = 	7;
	public const int SKILL2 = 	8;
	public const int SKILL3 = 	9;
	public const int HURT1 = 	10;
	public const int DEATH = 	11;
	public const int HURT2 = 	12;
	public const int HITFLY= 	14;
	public const int HURTDOWN= 	15;
	public const int STANDUP= 	16;
	public const int SKILL4 = 	17;
	public const int Win = 		18;
	public const int FLOAT=		19;
	public const int BORN=		20;
	public const int FLOAT2=    21;
    public const int ARDER1 = 	30;
	/// <summary>
	/// The names the role controllers use: standing is the idle state, walking the run state,
	/// and attacking the first attack; running while attacking has no clip of its own.
	/// </summary>
	public const int STAND = IDLE;
	public const int WALK = RUN;
	public const int ATTACK = ATTACK1;
	public const int RUN_ATTACK = 22;
	public const string NAME_IDLE = 	"idel";
	public const string NAME_RUN = 		"run";
	public const string NAME_IDLECITY = "idel_city";
	public const string NAME_RUNCITY = 	"run_city";
	public const string NAME_ROLL = 	"roll";
	public const string NAME_ATTACK1 = 	"attack1";
	public const string NAME_ATTACK2 = 	"attack2";
	public const string NAME_ATTACK3 = 	"attack3";
	public const string NAME_ATTACK4 = 	"attack4";
	public const string NAME_SKILL1 = 	"skill1";
	public const string NAME_SKILL2 = 	"skill2";
	public const string NAME_SKILL3 = 	"skill3";
	public const string NAME_SKILL4 = 	"skill4";
	public const string NAME_DEATH = 	"die";
	public const string NAME_HURT1 =	"hit";
	public const string NAME_HURT2 = 	"hit2";
	public const string NAME_HITFLY = 	"hitfly";
	public const string NAME_HURTDOWN =	"hitdown";
	public const string NAME_STANDUP = 	"standup";
	public const string NAME_FLOAT=		"float";
	public const string NAME_FLOAT2=	"float2";
	public const string NAME_Win = 		"victory";
	public const string NAME_BORN = 	"born";
    public const string NAME_ARDER1 = "arder1";

	public const int CreateRoleIdleOne = 110;
	public const int CreateRoleIdleTwo = 120;
	public const int CreateRoleIdleThree = 130;
}
