/*
 * Pop-up talent market that lists the candidates in play.managers.talent, one ManagerItemPanel row
 * per candidate, with each row's text built from ManagerConfig and SkillConfig lookups keyed by
 * the candidate's Id. InitShowView(Company) is the company-bound entry: it stores com, colours the
 * charm requirement against the player's charm, and hires through OfficeManager, asking for
 * confirmation first when the candidate's company type differs. The refresh button charges
 * refreshMoney to that stored company and regenerates the market, so it depends on
 * InitShowView(Company) having set com. The toggle writes straight to
 * play.setting.ManagerAttention.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveDataPacket;
using MellaZo;
using UnityEngine.Events;
using DG.Tweening;
public class ManagerPanel : PopupUIbase
{
    /// <summary>
    /// Wraps the template row found under the scroll content; the template is hidden in Init and
    /// the visible rows come from Instantiate.
    /// </summary>
    public ItemManage<ManagerItemPanel> auctionItem;
    ButtonExtend btnBack;
    Text labTitle, labBottomTitile;
    PlayerInfo play;
    TimeAction bidAction;
    ButtonExtend Btnrefresh;
    Toggle togAttention;
    int refreshMoney;
    Company com;
    public override void Init()
    {
        base.Init();
        uiType = type.right;
        // Cost of one market refresh, read once from the talent_refresh entry of the DefaultValue
        // config.
        refreshMoney=MyConvert.StringToInt(new XmlData("DefaultValue")["talent_refresh"]["value"]);
        togAttention = transform.Find("Toggle").GetComponent<Toggle>();
        Btnrefresh = transform.Find("refresh").GetComponent<ButtonExtend>();
        labBottomTitile = transform.parent.Find("Bottom/Text").GetComponent<Text>();
        labTitle = transform.Find("Text").GetComponent<Text>();
        auctionItem = new ItemManage<ManagerItemPanel>(transform.Find("Scroll View/Viewport/Content").Find("ManagerPanel").GetComponent<ManagerItemPanel>());
        auctionItem.prefabItem.HideView();
        Btnrefresh.onClick_AddListener(() =>
           {
            GM.GetObject<HintPanel>().ShowHint(string.Empty,"刷新将消耗公司资金"+refreshMoney,new string[]{"取消","确定"},new UnityAction[]{
                                                    ()=>{GM.GetObject<HintPanel>().HideView();},()=>{
                                                        GM.GetObject<HintPanel>().HideView();
                                                        // The check uses <=, so a company holding exactly
                                                        // the cost is refused; with a cost of 500, funds of
                                                        // 500 show the insufficient-funds hint and 501 goes
                                                        // through.
                                                        if(com.GetAllMoney()<=refreshMoney)
                                                        {
                                                            GM.GetObject<HintPanel>().ShowHint(string.Empty,"公司资金不足",new string[]{"确定"},new UnityAction[]{
                                                                    ()=>{GM.GetObject<HintPanel>().HideView();},
                                                            });
                                                        }
                                                        else
                                                        {
                                                            // Charges the company, regenerates the candidates,
                                                            // then redraws with the same company so the new list
                                                            // keeps the charm colouring and the company-type
                                                            // check.
                                                            com.UseMoney(refreshMoney);
                                                            play.managers.InitTalentMarket();
                                                            InitShowView(com);
                                                        }
                                                    },});
           } );
        // Clicking outside the pop-up closes it.
        OnClickMaskCallback(() =>
        {
            HideView();
        });
         togAttention.onValueChanged.AddListener((bool bo) =>
        {
            play.setting.ManagerAttention=bo;
        });
    }
    /// <summary>
    /// Company-free variant: it has no charm colouring and no type warning, hires with whatever com
    /// the last InitShowView(Company) stored, and rebuilds the list after every hire. It also takes
    /// over the shared bottom bar's back button.
    /// </summary>
    public void InitShowView()
    {
         if (play == null)
         {
             play = GetObject<PlayerInfo>();
         }
        // Rows from the previous draw are hidden first so the new list shows only the current
        // candidates.
        auctionItem.HideAll();
        labTitle.text = "人才市场";
        for (int a = 0; a < play.managers.talent.Count; a++)
        {
            ManagerItemPanel item = auctionItem.Instantiate();
            // temp is declared inside the loop, so each row's click closure captures its own
            // candidate.
            ManagerData temp=play.managers.talent[a];
            // The ability line is the description of the candidate's passive skill followed by its
            // Value as a percentage; the passive id comes from ManagerConfig and is then looked up
            // in SkillConfig.
            string po=play.managers.SkillConfig[play.managers.ManagerConfig[temp.Id]["passive"]]["desc"]+" "+temp.Value+"%";
            string na=play.managers.ManagerConfig[temp.Id]["name"]+"    "+play.managers.ManagerConfig[temp.Id]["level"];
            string me=play.managers.ManagerConfig[temp.Id]["needcharm"];
            string li="工资:"+temp.Likeid.ToUnitString()+" / 天\n魅力值需求:"+me;
            string ic=play.managers.ManagerConfig[temp.Id]["icon"];
            item.InitShowView(GameCenter.Single.LoadHeadIcon(ic),na, po, li,
            () =>
                {
                    play.managers.OfficeManager(temp, com);
                    InitShowView();
                } );
        }
        ShowView();
        btnBack.transform.parent.gameObject.SetActive(true);
        labBottomTitile.text = "人才市场";
        GameCenter.Single.homeFrame.SetButton(false);
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() =>
        {
            btnBack.transform.parent.gameObject.SetActive(false);
            HideView();
        });
    }
    public void InitShowView(Company com)
    {
        this.com=com;
         if (play == null)
         {
             play = GetObject<PlayerInfo>();
         }
        auctionItem.HideAll();
        labTitle.text = "人才市场";
        togAttention.isOn=play.setting.ManagerAttention;
        // Charm is read once per draw and compared with each candidate's needcharm: black when
        // playCharm >= needcharm, red otherwise, so a charm of 80 against a need of 100 shows red.
        // int.Parse throws if needcharm is not a whole number.
        int playCharm=play.GetCharm();
        for (int a = 0; a < play.managers.talent.Count; a++)
        {
            ManagerItemPanel item = auctionItem.Instantiate();

            ManagerData temp=play.managers.talent[a];
            string po=play.managers.SkillConfig[play.managers.ManagerConfig[temp.Id]["passive"]]["desc"]+" "+temp.Value+"%";
            string na=play.managers.ManagerConfig[temp.Id]["name"]+"    "+play.managers.ManagerConfig[temp.Id]["level"];
            string me=play.managers.ManagerConfig[temp.Id]["needcharm"];
            string s=ColorUtility.ToHtmlStringRGBA(playCharm>=int.Parse(me)? ConfigColor.Black :ConfigColor.red);
            string li="工资:"+temp.Likeid.ToUnitString()+" / 天\n<color=#"+s+">魅力值需求:"+me+"</color>";
            string ic=play.managers.ManagerConfig[temp.Id]["icon"];
            item.InitShowView(GameCenter.Single.LoadHeadIcon(ic),na, po, li,
            () =>
            {
                // A mismatch between the candidate's Company and com.typeid only asks for
                // confirmation; the first button hires, the second cancels. Either way the hire
                // goes through OfficeManager, and only a true result refreshes IndustryInfo and
                // closes the pop-up.
                if(temp.Company!=com.typeid)
                {
                    GM.GetObject<HintPanel>().ShowHint(string.Empty, "公司类型不匹配,特殊效果将失效", new string[] { "确定", "取消" }, new UnityAction[]
                    {
                        () =>
                        {
                            GM.GetObject<HintPanel>().HideView();
                            if(play.managers.OfficeManager(temp,com))
                            {
                                GetObject<IndustryInfo>().RefreshView();
                                HideView();
                            }
                        }, () =>
                        {
                            GM.GetObject<HintPanel>().HideView();
                        }
                    });
                }
                else  if(play.managers.OfficeManager(temp,com))
                {
                    GetObject<IndustryInfo>().RefreshView();
                    HideView();
                }
            } );
        }
        ShowView();
        GameCenter.Single.homeFrame.SetButton(false);
    }

    public override void HideView()
    {
        base.HideView();
    }
}
