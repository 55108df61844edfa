/*
 * A popup for choosing a staff count with step buttons. It has four modes: moving a company's free
 * staff into an industry, setting a company's total headcount, hiring a number of new staff, and
 * firing a number of staff. Init finds the UI children and wires the buttons once, so it must run
 * before any Show method. Each Show method then replaces the shared delegates SetNum,
 * SetTotalMoney and OnConfirm with closures for its mode and calls ShowView. The step buttons go
 * through SetNum, which changes num, lets SetTotalMoney check it and update the labels, and clamps
 * num when the check fails. OK runs OnConfirm and then hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using MellaZo;
public class ManageStaffPanel : PopupUIbase
{

    private Text labTitle;
    private Text labNum;
    private Text labTotal;
    private Text labstaffs;
    private Text labmoney;

    private ButtonExtend btnMinus10;
    private ButtonExtend btnMinus1;
    private ButtonExtend btnAdd1;
    private ButtonExtend btnAdd10;

    private ButtonExtend btnCancel;
    private ButtonExtend btnOk;
    /// <summary>
    /// Handle of the repeating tick that keeps stepping while a step button is held. It is null
    /// when no repeat is running.
    /// </summary>
    private TimeAction ChangeNum;
    private UnityAction OnConfirm;
    private UnityAction<int> SetNum;

    private XmlData comData;

    private int numofOne = 1;
    private int numofTen = 10;

    private int num;
    private float price;
    private float total;
    private float fee;
    private Industry industry;
    private string typeid;
    private PlayerInfo play;
    /// <summary>
    /// The agency fee for the current target in the company modes. SetTotalMoney and SetNum write
    /// it, and OnConfirm charges it.
    /// </summary>
    private float allFee = 0;
    private Company com;

    /// <summary>
    /// Returns false when num is over the current mode's limit. It updates the labels only when it
    /// returns true, and then SetNum clamps num.
    /// </summary>
    Func<bool> SetTotalMoney;


    public override void Init()
    {
        base.Init();
        ObjectManage.GM.AddGameObject(this);
        labTitle = transform.Find("title").GetComponent<Text>();
        labNum = transform.Find("Num").GetComponent<Text>();
        labTotal = transform.Find("Total").GetComponent<Text>();

        btnMinus1 = transform.Find("Minus1").GetComponent<ButtonExtend>();
        btnMinus10 = transform.Find("Minus10").GetComponent<ButtonExtend>();
        labmoney = transform.Find("info/money").GetComponent<Text>();
        labstaffs = transform.Find("info/staffs").GetComponent<Text>();

        btnAdd1 = transform.Find("Add1").GetComponent<ButtonExtend>();
        btnAdd10 = transform.Find("Add10").GetComponent<ButtonExtend>();

        btnCancel = transform.Find("Cancel").GetComponent<ButtonExtend>();
        btnOk = transform.Find("OK").GetComponent<ButtonExtend>();

        // A press applies one step at once, then starts a repeat via InvokeLoop with the arguments
        // 500 and 50. The null check stops a second held button from starting another loop and
        // overwriting the handle that the release handlers clear.
        btnAdd1.OnPointDown.AddListener(() =>
        {
            SetNum(numofOne);
            if (ChangeNum != null) return;
            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(numofOne);
            }, 500, 50);
        });
        btnAdd10.OnPointDown.AddListener(() =>
        {
            SetNum(numofTen);
            if (ChangeNum != null) return;
            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(numofTen);
            }, 500, 50);
        });
        btnMinus1.OnPointDown.AddListener(() =>
        {
            SetNum(-numofOne);
            if (ChangeNum != null) return;
            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(-numofOne);
            }, 500, 50);
        });
        btnMinus10.OnPointDown.AddListener(() =>
        {
            SetNum(-numofTen);
            if (ChangeNum != null) return;
            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(-numofTen);
            }, 500, 50);
        });

        // Releasing any step button clears the shared repeat and nulls the handle, so the next
        // press can start a new loop.
        btnAdd1.OnPointUp.AddListener(() =>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });
        btnAdd10.OnPointUp.AddListener(() =>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });
        btnMinus1.OnPointUp.AddListener(() =>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });
        btnMinus10.OnPointUp.AddListener(() =>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });
        btnCancel.onClick_AddListener(() =>
        {
            HideView();
        });
        btnOk.onClick_AddListener(() =>
        {
            // OnConfirm is whatever the most recent Show method assigned. The panel hides even
            // when OnConfirm only showed a hint and returned.
            OnConfirm();
            HideView();
        });
        // The panel starts hidden. The "Company" data is loaded once here and later supplies the
        // per-type fee.
        HideView();
        comData = new XmlData("Company");
    }

    /// <summary>
    /// Industry mode. num starts at the industry's current staff count and may range from 0 up to
    /// that count plus the company's unassigned staff. Example: the industry has 5 and the company
    /// has 3 free, so the range is 0..8. Pressing +10 at 5 gives 15, the check fails, and num
    /// clamps to 8.
    /// </summary>
    public void ShowMakeStaff(Industry indus)
    {
        if (play == null)
            play = GetObject<PlayerInfo>();
        // The step sizes and button captions are reset on every Show call because all modes share
        // these fields.
        numofOne = 1;
        numofTen = 10;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        num = indus.GetData().Staffs.Num;
        typeid = indus.com.typeid;
        industry = indus;
        labTitle.text = "人员管理";
        price = indus.GetData().Staffs.Wages;
        SetNum = (i)=> {
            num += i;
            if (num < 0) num = 0;
            if (!SetTotalMoney())
            {
                // 当超出可用人数时
                num = indus.com.staffs.Num + indus.GetData().Staffs.Num;
            }
            labNum.text = num.ToString();
        };
        OnConfirm =()=> {
            // Only the increase over the industry's current count must be covered by the company's
            // unassigned staff, so any decrease passes.
            if ((num - indus.GetData().Staffs.Num) <= indus.com.staffs.Num)
            {
                indus.SetStaffs(num);
                GetObject<IndustryInfo>().RefreshView();
            }
            else
            {
                GetObject<HintPanel>().ShowHint("提示", "没有足够人员进行分配", new string[] { "确定" }, new UnityAction[] { () => { GetObject<HintPanel>().HideView(); }, });
                return;
            }
        };
        SetTotalMoney = () =>
        {
            // 当超出可用人数时
            if (num > indus.com.staffs.Num + indus.GetData().Staffs.Num) return false;
            labstaffs.text = "当前:" + indus.GetData().Staffs.Num + "\n目标:" + num;
            return true;
        };
        labNum.text = num.ToString();
        // This mode shows no wages or fee, so the money label is hidden and the total label is
        // blanked.
        labmoney.gameObject.SetActive(false);
        labTotal.text = string.Empty;
        SetTotalMoney();
        ShowView();
    }

    /// <summary>
    /// Company mode. num is the target total headcount. Each staff member added above the current
    /// total costs fee. The target is capped at buildManage.GetCanStaff(typeid) plus freeRoom.
    /// </summary>
    public void ShowMakeStaff(Company indus)
    {
        if (play == null)
            play = GetObject<PlayerInfo>();
        num = indus.GetAllStaff();
        typeid = indus.typeid;
        com = indus;
        labTitle.text = "招募解雇";
        //招募支付一定佣金
        labTotal.text = "中介费用:" + 0;
        price = indus.staffs.Wages;
        numofOne = 1;
        numofTen = 10;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        OnConfirm = () =>
        {
            // The fee must be strictly below the company's money, so a fee equal to the money is
            // refused.
            if (allFee < indus.GetAllMoney())
            {
                if (num > indus.GetCanStaffs())
                {
                    GetObject<HintPanel>().ShowHint("提示", "住房数量不足，无法雇佣", new string[] { "确定" }, new UnityAction[] { () => { GetObject<HintPanel>().HideView(); }, });
                    return;
                }

                // Worked cases: with a total of 10 and 2 unassigned, a target of 15 gives 5 > 2,
                // so SetStaffs(7) is called. A target of 11 gives 1 > 2, which is false, so
                // SetStaffLeave(10, 11) is called.
                int nNum = indus.GetAllStaff();
                if (num - nNum > indus.staffs.Num)
                    indus.SetStaffs(num - nNum + indus.staffs.Num);
                else
                    indus.SetStaffLeave(nNum, num);
                // allFee is 0 whenever the target is at or below the current total, so no charge
                // is made in that case.
                indus.UseMoney(allFee);
                GetObject<IndustryInfo>().RefreshView();
            }
            else
            {
                GetObject<HintPanel>().ShowHint("提示", "公司资金不足，无法雇佣", new string[] { "确定" }, new UnityAction[] { () => { GetObject<HintPanel>().HideView(); }, });

            }
        };
        SetNum = (i) =>
        {
            num += i;
            if (num < 0) num = 0;
            if (!SetTotalMoney())
            {
                // Clamps to the capacity and recomputes the fee at the clamped value. Example:
                // capacity 12, freeRoom 3, a current total of 10 and a fee of 50 give num 15 and
                // allFee 250.
                num = play.buildManage.GetCanStaff(indus.typeid) + indus.freeRoom;
                allFee = (num - indus.GetAllStaff()) * fee;
                labTotal.text = "中介费用:" + (num - com.GetAllStaff()) * fee;
            }
            labNum.text = num.ToString();
        };
        SetTotalMoney = () =>
        {
            // Only targets at or above the current total carry a fee. Below it, allFee resets to 0
            // and the fee label is blanked.
            if (num >= com.GetAllStaff())
            {
                allFee = (num - com.GetAllStaff()) * fee;
                if (num > play.buildManage.GetCanStaff(com.typeid) + indus.freeRoom)
                {
                    return false;
                }
                labTotal.text = "中介费用:" + (num - com.GetAllStaff()) * fee;
            }
            else
            {
                allFee = 0;
                labTotal.text = string.Empty;
            }
            // The two wage lines are the current total times the wage and the target times the
            // wage.
            labmoney.text = "工资:" + com.GetAllStaff() * com.staffs.Wages + "/天\n工资:" + num * com.staffs.Wages + "/天";
            labstaffs.text = "当前:" + com.GetAllStaff() + "\n目标:" + num;
            return true;
        };
        // At opening num equals the current total, so this first check yields a fee of 0 whatever
        // fee holds. The fee for this company type is loaded just below and is used from the first
        // step on.
        SetTotalMoney();
        labNum.text = num.ToString();
        labmoney.gameObject.SetActive(true);
        // The per-type "fee" entry from the Company data, converted to a whole number.
        fee = MyConvert.StringToInt(comData[typeid]["fee"]);
        ShowView();
    }
    /// <summary>
    /// Hire mode. num is the count of new staff, capped at capacity plus freeRoom minus the current
    /// total, and the fee is num times fee. Example: capacity 20, freeRoom 0, 15 current and a fee
    /// of 100 give a maximum of 5, and hiring 5 costs 500.
    /// </summary>
    public void ShowMakeStaffHire(Company indus)
    {
        if (play == null)
            play = GetObject<PlayerInfo>();
        num = 0;
        typeid = indus.typeid;
        com = indus;
        labTitle.text = "招募解雇";
        //招募支付一定佣金
        labTotal.text = "中介费用:" + 0;
        price = indus.staffs.Wages;
        numofOne = 1;
        numofTen = 10;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        OnConfirm = () =>
        {
            if (allFee < indus.GetAllMoney())
            {
                // The housing check uses the current total plus the new hires, not num alone.
                if (num + indus.GetAllStaff() > indus.GetCanStaffs())
                {
                    GetObject<HintPanel>().ShowHint("提示", "住房数量不足，无法雇佣", new string[] { "确定" }, new UnityAction[] { () => { GetObject<HintPanel>().HideView(); }, });
                    return;
                }
                // The new hires are added to the company's unassigned staff count.
                indus.SetStaffs(num + indus.staffs.Num);
                indus.UseMoney(allFee);
                GetObject<IndustryInfo>().RefreshView();
            }
            else
            {
                GetObject<HintPanel>().ShowHint("提示", "公司资金不足，无法雇佣", new string[] { "确定" }, new UnityAction[] { () => { GetObject<HintPanel>().HideView(); }, });

            }
        };
        SetNum = (i) =>
        {
            num += i;
            if (num < 0) num = 0;
            if (!SetTotalMoney())
            {
                num = play.buildManage.GetCanStaff(indus.typeid) + indus.freeRoom - indus.GetAllStaff();
                allFee = num * fee;
                labTotal.text = "中介费用:" + num * fee;
            }
            labNum.text = num.ToString();
        };
        SetTotalMoney = () =>
        {
            // allFee is set before the bound check, and SetNum overwrites it again after clamping.
            allFee = num * fee;
            if (num > play.buildManage.GetCanStaff(com.typeid) + indus.freeRoom - indus.GetAllStaff())
            {
                return false;
            }
            labTotal.text = "中介费用:" + (num) * fee;
            labmoney.text = "工资:" + ToolExent.ToUnitString(com.GetAllStaff() * com.staffs.Wages, string.Empty) + "/天\n工资:" + ToolExent.ToUnitString((num + com.GetAllStaff()) * com.staffs.Wages, string.Empty) + "/天";
            labstaffs.text = "当前:" + com.GetAllStaff() + "\n目标:" + (com.GetAllStaff() + num);
            return true;
        };
        SetTotalMoney();
        labNum.text = num.ToString();
        labmoney.gameObject.SetActive(true);
        fee = MyConvert.StringToInt(comData[typeid]["fee"]);
        ShowView();
    }

    /// <summary>
    /// Fire mode. num is the count to dismiss, kept between 0 and the current total, and no fee is
    /// involved.
    /// </summary>
    public void ShowMakeStaffFire(Company indus)
    {
        if (play == null)
            play = GetObject<PlayerInfo>();
        num = 0;
        typeid = indus.typeid;
        com = indus;
        labTitle.text = "招募解雇";
        labTotal.text = "中介费用:" + 0;
        price = indus.staffs.Wages;
        numofOne = 1;
        numofTen = 10;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        OnConfirm = () =>
        {
            if (num > indus.GetAllStaff())
            {
                GetObject<HintPanel>().ShowHint("提示", "雇佣不足，无法解雇", new string[] { "确定" },
                    new UnityAction[] { () => { GetObject<HintPanel>().HideView(); }, });
                return;
            }
            // SetStaffLeave receives the current total and the remaining total. Example: 12 staff
            // with 4 fired gives SetStaffLeave(12, 8).
            indus.SetStaffLeave(indus.GetAllStaff(), indus.GetAllStaff() - num);
            GetObject<IndustryInfo>().RefreshView();
        };
        SetNum = (i) =>
        {
            num += i;
            if (num < 0) num = 0;
            if(!SetTotalMoney())
            {
                // Clamps the dismissal count to the current total.
                num = indus.GetAllStaff();
            }
            labNum.text = num.ToString();
        };

        SetTotalMoney = () =>
        {
            if(num > indus.GetAllStaff())
            {
                return false;
            }
            labmoney.text = "工资:" + ToolExent.ToUnitString(com.GetAllStaff() * com.staffs.Wages, string.Empty) + "/天\n工资:" + ToolExent.ToUnitString((com.GetAllStaff() - num) * com.staffs.Wages, string.Empty) + "/天";
            labstaffs.text = "当前:" + com.GetAllStaff() + "\n目标:" + (com.GetAllStaff() - num);
            return true;
        };

        SetTotalMoney();
        labNum.text = num.ToString();
        labmoney.gameObject.SetActive(true);
        fee = MyConvert.StringToInt(comData[typeid]["fee"]);
        ShowView();
    }

    /// <summary>
    /// Stops any running step repeat when the panel is disabled, so a held-button loop cannot keep
    /// calling SetNum after the panel closes. The new modifier hides any inherited OnDisable.
    /// </summary>
    new void OnDisable()
    {
        TickManage.DeaultTick.ClearInvoke(ChangeNum);
        ChangeNum = null;
    }
}
