/*
 * Renders the manager section for one company, switching between a locked view, a view of the
 * hired manager, and a hire prompt. ShowView(Company) checks unlock state "5", then looks up the
 * company's manager record and fills in name, level, start date, daily wage and effect from the
 * manager and skill configs. The fire button confirms, fires and re-renders. The hire button opens
 * IndustryInfo's managerPanel, whose hide callback, registered in Init, calls OnClickBuyBuildMask
 * to re-render this section with the stored company.
 */
using System;
using MellaZo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
///描述：职业经理模块
/// 时间：2018年1月12日10:36:36
/// </summary>
public class ManagerInfoPanel : BaseGmManage
{
    private Transform UnManager;

    private Transform ManagerInfo;

    private Text labMInfo;
        //职业经理基本信息

    private Image Icon;
        //职业经理图像


    private ButtonExtend FireManager;
    private ButtonExtend HireManager;




    private Text labInfo;

    private Text labTitle;

    private PlayerInfo play;
    private Company com;

    public ManagerInfoPanel()
    {

    }

    public void Init()
    {
        UnManager = transform.Find("title/HireManager");
        ManagerInfo = transform.Find("ManagerInfo");
        labTitle = transform.Find("title").GetComponent<Text>();
        labInfo = transform.Find("info").GetComponent<Text>();
        Icon = ManagerInfo.Find("icon").GetComponent<Image>();
        labMInfo = ManagerInfo.Find("staff").GetComponent<Text>();
        FireManager = ManagerInfo.Find("btnfire").GetComponent<ButtonExtend>();
        // The hire button is the component on the title/HireManager node itself, so UnManager's
        // active state also shows or hides the button.
        HireManager = UnManager.GetComponent<ButtonExtend>();
        FireManager.onClick_AddListener(() =>
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "是否确定解雇职业经理", new string[] { "确定", "取消" }, new UnityAction[]{
                ()=>
                {
                   
                    // The ShowView(com) call after firing redraws the section, which takes the
                    // no-manager branch whenever GetManager returns null.
                    play.managers.FireManager(com.manager);
                    ShowView(com);
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                },
                ()=>
              {
                  ObjectManage.GM.GetObject<HintPanel>().HideView();
              }
            });
        });
        HireManager.onClick_AddListener(() =>
        {
            this.GetObject<IndustryInfo>().managerPanel.InitShowView(com);
            play.unLockManage.SetShowFirstTips("18",null);
        
        });
        // Because of this registration, every time managerPanel hides, this section refreshes from
        // the current com.
        this.GetObject<IndustryInfo>().managerPanel.OnHideViewCallback(OnClickBuyBuildMask);
    }

    public void ShowView(Company com)
    {
        this.com = com;
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        bool isVisible = play.unLockManage.GetUnLockState("5", false);
        // While the section is locked, the open time from GetOpenPlayTime("5") is appended to the
        // title in parentheses; once unlocked, the title is the bare text.
        labTitle.text = "职业经理" + ((!isVisible) ? "(" + play.unLockManage.GetOpenPlayTime("5") + ")" : string.Empty);
        //每次打开根据解雇与否，调出二种不同的界面
        if (!isVisible)
        {

            UnManager.gameObject.SetActive(false);
            ManagerInfo.gameObject.SetActive(false);
            labInfo.gameObject.SetActive(false);


            // The locked case returns before the parameterless ShowView, leaving the hire button,
            // the info block and the label all hidden.
            return;
        }
        SaveDataPacket.ManagerData managerData = play.managers.GetManager(com.manager.Id);
        if (managerData != null)
        {
            // The effect text is the skill desc followed by the manager's Value and a percent
            // sign; a null WorkTime shows 不详.
            labMInfo.text =
                play.managers.ManagerConfig[managerData.Id]["name"] + " "
                + play.managers.ManagerConfig[managerData.Id]["level"] +
                "\n入职时间:" + (managerData.WorkTime == null ? "不详" : managerData.WorkTime.ToString(1)) + "\n工资:"
            + managerData.Likeid +
            "/天\n效果:" + play.managers.SkillConfig[play.managers.ManagerConfig[managerData.Id]["passive"]]["desc"]
                + managerData.Value
                + "%"
            ;

            string iconstr = play.managers.ManagerConfig[managerData.Id]["icon"];
            Icon.sprite = GameCenter.Single.LoadHeadIcon(iconstr);
            // When a manager is found, both the info block and the hire button are shown, while
            // the empty-state label stays hidden.
            ManagerInfo.gameObject.SetActive(true);
            UnManager.gameObject.SetActive(true);
            labInfo.gameObject.SetActive(false);

        }
        else
        {
            UnManager.gameObject.SetActive(true);
            labInfo.gameObject.SetActive(true);
            ManagerInfo.gameObject.SetActive(false);

        }
        ShowView();
    }
    public void OnClickBuyBuildMask()
    {
        ShowView(com);
    }




}
