/*
 * Shows the hospital's health bar, status, billing, running costs and a list of upgradeable techs,
 * all read from play.hospital. RefreshView rebuilds every label and the tech rows from current
 * hospital data. The medicine, operation and upgrade buttons call into HospitalManage and then
 * RefreshView, so the screen reflects the change. InitShowView is the entry point: it fetches the
 * player on first use and hides the home frame buttons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MellaZo;

/// <summary>
/// 医院界面
/// </summary>
public class HospitalPanel : BaseGmManage
{
    //血条
    private Image imgProgress;
    //状态
    private Text labState;
    //花费
    private Text labMoney;
    //类型
    private Text labOperation;
    private Text labMedcine;

    private Text labdeMoney;
    private Text labopMoney;
    private Text labmedMoney;

    //事件
    private ItemManage listItems;
    //玩家
    private PlayerInfo play;
    //底部标题
    private Text labBottomTitle;
    private ButtonExtend btnOpertion;
    private ButtonExtend btnMedcine;
    private Text labHpB;
    private Text labHpW;

    public override void Init()
    {
        base.Init();

        labdeMoney = transform.Find("deMoney").GetComponent<Text>();
        labopMoney = transform.Find("opMoney").GetComponent<Text>();
        labmedMoney = transform.Find("medMoney").GetComponent<Text>();

        imgProgress = transform.Find("Progress/Image").GetComponent<Image>();
        labState = transform.Find("state").GetComponent<Text>();
        labMoney = transform.Find("Money").GetComponent<Text>();
        btnOpertion = transform.Find("BtnOperation").GetComponent<ButtonExtend>();
        labOperation = transform.Find("operation").GetComponent<Text>();
        labMedcine = transform.Find("medcine").GetComponent<Text>();
        btnMedcine = transform.Find("BtnMedcine").GetComponent<ButtonExtend>();
        // Untyped row pool; rows are handled as Transforms and filled by InitItemTranfrom.
        listItems = new ItemManage(transform.Find("Scroll View/Viewport").Find("Content/item").gameObject);
        labHpB = transform.Find("Progress/hpB").GetComponent<Text>();
        labHpW = transform.Find("Progress/Image/hpW").GetComponent<Text>();

        btnMedcine.onClick_AddListener(() => {
            play.hospital.UseMedcine();
            RefreshView();
        });

        btnOpertion.onClick_AddListener(() => {
            play.hospital.UseOpeation();
            RefreshView();
        });
    }

    public void InitShowView()
    {
        ShowView();
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
            // play is null only on the first open, so this first-visit tip request happens once
            // per panel instance.
            play.unLockManage.SetShowFirstTips("31");
        }
        GameCenter.Single.homeFrame.SetButton(false);
        RefreshView();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        HospitalManage hos = play.hospital;
        // Fill is the health fraction; above 0.8 is green, above 0.4 yellow, otherwise red, so 45
        // of 100 gives 0.45 and yellow, and exactly 0.8 still counts as yellow.
        imgProgress.fillAmount = (float)hos.hosHp / hos.MaxHp;
        if (imgProgress.fillAmount > 0.8)
        {
            imgProgress.color = ConfigColor.greenColor;
        }
        else if (imgProgress.fillAmount > 0.4)
        {
            imgProgress.color = ConfigColor.yellow;
        }
        else
        {
            imgProgress.color = ConfigColor.red;
        }

        labHpB.text = hos.hosHp + "/" + hos.MaxHp;
        // The same text goes on two labels, one over the bar background and one on the fill image.
        labHpW.text = hos.hosHp + "/" + hos.MaxHp;
        switch (hos.State)
        {
            // States 1 and 2 show a countdown: the configured value minus GetlastDay(), formatted
            // into desc, so a value of 10 and a result of 3 gives 7.
            case "1":
                var day = hos.hosStatusConfing[hos.State]["value"].StringToInt() - hos.GetlastDay();
                labState.text = string.Format(hos.hosStatusConfing[hos.State]["desc"], day);
                break;
            case "2":
                day = hos.hosStatusConfing[hos.State]["value"].StringToInt() - hos.GetlastDay();
                labState.text = string.Format(hos.hosStatusConfing[hos.State]["desc"], day);
                break;
            default:
                labState.text = hos.hosStatusConfing[hos.State]["desc"];
                break;
        }
        if(hos.isPay)
        {
            // While paying, the current month's total is shown from day 5 on, or when last month's
            // total is zero or less; on days 1 to 4 with a positive last total, last month's bill
            // and its month are shown instead.
            if(play.GameTime().Day >= 5 || hos.lastTotalMoney <= 0)
            {
                labMoney.text = hos.totalMoney.ToUnitString() + "(考拉" + (play.GameTime().Year - Unit.offsetYear) + "年" + play.GameTime().Month + "月账单)";
            }
            else
            {
                System.DateTime date = play.GameTime().AddMonths(-1);
                labMoney.text = hos.lastTotalMoney.ToUnitString() + "(考拉" + (date.Year - Unit.offsetYear) + "年" + date.Month + "月账单)";
            }
        }
        else
        {
            // When not paying, the text ends as last month's total followed by the out-of-funds
            // note, which replaces the dated text set just before.
            System.DateTime date = play.GameTime().AddMonths(-1);
            labMoney.text = hos.lastTotalMoney.ToUnitString() + "(考拉" + (date.Year - Unit.offsetYear) + "年" + date.Month + "月账单)";
            if (!hos.isPay)
            {
                labMoney.text = hos.lastTotalMoney.ToUnitString();
                labMoney.text += "(余额不足,设备停行)";
            }
        }
         
        labdeMoney.text = hos.totalDeMoney.ToUnitString() + "(共" + hos.deTime + "天)";
        labopMoney.text = hos.totalOpMoney.ToUnitString() + "(共" + hos.opTime + "次)";
        labmedMoney.text = hos.totalMedMoney.ToUnitString() + "(共" + hos.medTime + "次)";
        labOperation.text = hos.opMoney.ToUnitString() + "/次\n(效果:恢复" + hos.hosSurgery + "点)";
        string des;
        // Medicine note by remaining hosMedcine: above 3 means normal effect, above 0 up to 3
        // weakening, 0 or below expired.
        if (hos.hosMedcine > 3)
        {
            des = "\n(立即控制病情恶化，药效正常)";
        }
        else if (hos.hosMedcine > 0)
        {
            des = "\n(立即控制病情恶化，药效衰退)";
        }
        else
        {
            des = "\n(立即控制病情恶化，已失效)";
        }
        labMedcine.text = hos.medMoney.ToUnitString() + "/次" + des;
        listItems.HideAll();

        List<SaveDataPacket.HospitalSkill> target = hos.skillItem.Values.ToList();
        for (int i = 0; i < target.Count; i++)
        {
            // The tech with Id "104" is left out of this list.
            if (target[i].Id == "104")
                continue;
            Transform item = listItems.Instantiate<Transform>();
            InitItemTranfrom(item, target[i]);
        }
    }

    private void InitItemTranfrom(Transform item, SaveDataPacket.HospitalSkill skill)
    {
        HospitalManage hos = play.hospital;

        // A non-null date means an upgrade for this tech is already running.
        SaveDataPacket.UpdateSATDate date = hos.GetUpdateSATDate(skill.Id);

        if (skill.Id == "104")
        {
            item.Find("info").GetComponent<Text>().text = hos.hosTechConfig[skill.Id]["desc"] + "(成功率:" + play.hospital.makeMedratio + "%)";
        }
        else
        {
            item.Find("info").GetComponent<Text>().text = string.Format(hos.hosTechConfig[skill.Id]["desc"], hos.hosTechConfig[skill.Id]["value"]) + "\n花费:" + skill.Money.ToUnitString("F0") + "\n魅力值需求:" + (skill.Lv + 1) / 5 * hos.hospital_mili;
        }
        // Names show Lv + 1, so a stored level of 0 displays as level 1.
        item.Find("name").GetComponent<Text>().text = hos.hosTechConfig[skill.Id]["name"] + "   等级:" + (skill.Lv + 1);
        ButtonExtend bt = item.Find("Button").GetComponent<ButtonExtend>();
        if (date == null)
        {
            if (skill.Id == "104")
            {
                bt.transform.GetChild(0).GetComponent<Text>().text = "研究";
            }
            else
            {
                bt.transform.GetChild(0).GetComponent<Text>().text = "升级";
            }

            bt.interactable = true;

            bt.gameObject.SetActive(true);
            item.Find("Maxlv").gameObject.SetActive(false);
            bt.onClick_RemoveAllListener();
            bt.onClick_AddListener(() => {
                // AddUpdata receives the current game time and the configured duration; the screen
                // redraws only when it returns true.
                if (hos.AddUpdata(skill.Id, play.GameTime(), hos.hosTechConfig[skill.Id]["time"].StringToInt()))
                    RefreshView();
            });
        }
        else
        {
            // Remaining days are the update's Time minus the whole days elapsed since its start:
            // Time 7, started 3 days ago, shows 4.
            int day = (play.GameTime() - date.StratTime.ToDateTime()).Days;
            float daysLeft = date.Time - day;

            bt.gameObject.SetActive(false);
            item.Find("Maxlv").gameObject.SetActive(true);
            item.Find("Maxlv").GetComponent<Text>().text = "剩余" + daysLeft + "天";
            // The caption and interactable state are set even though the button is hidden.
            bt.transform.GetChild(0).GetComponent<Text>().text = "升级中";
            bt.interactable = false;
        }
    }

    public override void HideView()
    {
        base.HideView();
    }
}
