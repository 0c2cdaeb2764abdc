/*
 * Test panel that looks up a few NGUI controls and closes itself when the button "btn_hc" is
 * clicked. Init runs three steps in order: control lookup, click wiring and a text-language step
 * with no body.
 */
using UnityEngine;
using com.game.module.test;

/**
 * 快速uiTest
 * */
public class FastGUITestView:BaseView<FastGUITestView>
{
    private Button btn_hc;
    private UISlider sld_ls;
    private UIToggle ckb_nn;
    private UIInput inp_1;
    private Button btn_zlbb;
    public override string url
    {
        get { return "UI/FastGUITest/FastGUITestView.assetbundle"; }
    }

    public override ViewLayer layerType
    {
        get { return ViewLayer.MiddleLayer; }
    }

    protected override void Init()
    {
        // initView must run before initClick, because initClick reads btn_hc, which initView
        // assigns.
        initView();
        initClick();
        initTextLanguage();
    }

    private void initView()
    {
        btn_hc = FindInChild<Button>("btn_hc");
        sld_ls = FindInChild<UISlider>("sld_ls");
        ckb_nn = FindInChild<UIToggle>("ckb_nn");
        inp_1 = FindInChild<UIInput>("inp_1");
        btn_zlbb = FindInChild<Button>("btn_zlbb");
    }
    
    private void initClick()
    {
        // The handler is attached to btn_hc. btn_zlbb is looked up but gets no handler here.
        btn_hc.onClick = onzlbbClick;
    }
    
    private void initTextLanguage()
    {
    }

    private void onzlbbClick(GameObject go)
    {
        Debug.Log("dssssssssssssssssssssssssssssssssssssssssssssssssssssssss");
        Singleton<FastGUITestView>.Instance.CloseView();
    }
}
