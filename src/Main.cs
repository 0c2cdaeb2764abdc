using System.Collections.Generic;
using Assets.Plugins.SDKManager;
using Com.Game.Module.Buff;
using Assets.Scripts.com.game.module.Alchemy;
using com.game;
using com.game.module.login;
using com.game.module.map;
using com.game.module.test;
using com.game.start;
using com.game.vo;
using com.net;
using com.net.interfaces;
using UnityEngine;

/// <summary>
/// The start component: the host puts it on a new GameObject. It opens the connection object and
/// the login screen, hands each packet received to the handlers added for its command, and drives
/// the open views, the buffs and the crystal shields each frame.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>True while the client logs in again after a lost connection.</summary>
    public static bool isReConnect;

    private readonly Dictionary<string, NetMsgCallback> handlers = new Dictionary<string, NetMsgCallback>();

    public static SDKManager MySDKManager
    {
        get { return SDKManager.instance; }
    }

    private void Awake()
    {
        AppNet.main = this;
    }

    private void Start()
    {
        AppStart.SDKType = MySDKManager.SDKType;
        AppStart.RunMode = RunMode.TEST_SERVER;
        AppNet.gameNet = NetFactory.newSocket();
        GameConfig.initMoneyMode();
        ActionMgr.initActData(ActionDataVo.Read());
        AppFacde.instance.Init();
        Singleton<AlchemyControl>.Instance.ToString();
        SelectServerMode.Instance.LoadServerList();
        LoginView.Instance.OpenView();
    }

    private void Update()
    {
        if (AppNet.gameNet != null)
        {
            INetData data;
            while ((data = AppNet.gameNet.receive()) != null)
            {
                Dispatch(data);
            }
        }
        ViewManager.Update();
        BuffMode.Instance.Update();
        CrystalShieldMgr.instance.execute();
    }

    /// <summary>Adds a handler for a command key (frame*256+msg as a decimal string).</summary>
    public void addCMD(string cmd, NetMsgCallback callback)
    {
        NetMsgCallback existing;
        handlers.TryGetValue(cmd, out existing);
        handlers[cmd] = existing + callback;
    }

    /// <summary>Runs the handlers of the packet's command. A handler that fails is logged, and the rest go on.</summary>
    public void Dispatch(INetData data)
    {
        NetMsgCallback callback;
        if (!handlers.TryGetValue(data.GetCMD(), out callback))
        {
            Debug.LogWarning("no handler for command " + data.GetCMD());
            return;
        }
        foreach (NetMsgCallback handler in callback.GetInvocationList())
        {
            try
            {
                handler(data);
            }
            catch (System.Exception e)
            {
                Debug.LogError("command " + data.GetCMD() + ": " + e);
            }
        }
    }

    /// <summary>Reports the player's start to the SDK's telemetry.</summary>
    public void DoCommitTecentMidInfo()
    {
        MySDKManager.CommitTecentMidInfo();
    }
}
