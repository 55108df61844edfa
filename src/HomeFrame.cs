/*
 * Drives the home screen's header and bottom bar: date labels, fixed and flow money, charm, and a
 * scrolling message label with a progress bar. Each of the five buttons hides all panels, shows
 * panel 0 to 4 and highlights itself. Money changes arrive through PlayerInfo's OnFixedChange and
 * OnFlowChange events, and each change starts a coroutine that steps the shown value toward the
 * new total once per frame. Date changes animate only the parts that differ from lastDate.
 */
using MellaZo;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;

public class HomeFrame : BaseGmManage
{
    Text labyear;
    Text labmonth;
    Text labday;
    Text labFiexdMoney;
    Text labFlowMoney;
    Text labCharm;

    public RollLabel rolllabel;
    ButtonExtend btnCommpany;
    ButtonExtend btnStock;
    ButtonExtend btnSAndT;
    ButtonExtend btnbar;
    ButtonExtend btnInvestPanel;
    ButtonExtend btnGotoBar;

    Image imgLine;

    GameObject line;
    bool timeFalg;
    int tick;
    //流动金额相关
    double flowMoney;
    /// <summary>
    /// Per-frame step: one hundredth of the change, with a magnitude of at least 1.
    /// </summary>
    float flowOffest;     //流动资金跳跃的距离
    float lastFloawMoney;//在渐变中但还未达到最终数量时的数量
    public bool isFlowPlay; //播放变化动画中
    Coroutine flowChange;

    //固定金额相关
    double fixedMoney;   //现在的固定总金额
    float fixedOffest;    //固定资金跳跃的距离
    float lastFixedMoney; //在渐变中但还未达到最终数量时的数量
    public bool isFixedPlay; //播放变化动画中
    Coroutine fixedChange;

    private Color32 textColor = ConfigColor.Black;
    private Color32 transpareColor = ConfigColor.white;

    /// <summary>
    /// Date last displayed. SetDayChange compares against it to decide which parts animate.
    /// </summary>
    private DateTime lastDate;
	/// <summary>
	/// Resting anchored Y of the day label, read in Init. It is the target for both the day and the
	/// month slides.
	/// </summary>
	private float origanY;
	public void SetHeadMessage(string text)
    {
        rolllabel.SetRollLabel(text,10);
    }

    public override void Init()
    {
        base.Init();
        //init year month day
        labmonth = transform.Find("Head/Broad/Time/Month").GetComponent<Text>();
        labday = transform.Find("Head/Broad/Time/Day").GetComponent<Text>();
        labyear = transform.Find("Head/Broad/Time/Year").GetComponent<Text>();

        //init flowmenoy and fixed money
        labFiexdMoney = transform.Find("Head/Box").Find("lab1/AllMoney").GetComponent<Text>();
        labFlowMoney = transform.Find("Head/Box").Find("lab2/NowMoney").GetComponent<Text>();
        labCharm = transform.Find("Head/Box").Find("lab3/NowMoney").GetComponent<Text>();

        btnCommpany = transform.Find("Buttons/btnCompany").GetComponent<ButtonExtend>();
        btnStock = transform.Find("Buttons/btnStock").GetComponent<ButtonExtend>();
        btnSAndT = transform.Find("Buttons/btnAchieve").GetComponent<ButtonExtend>();
        btnbar = transform.Find("Buttons/btnBar").GetComponent<ButtonExtend>();
        btnInvestPanel = transform.Find("Buttons/btnInvest").GetComponent<ButtonExtend>();
        btnGotoBar = transform.Find("Head/Box").GetComponent<ButtonExtend>();

        rolllabel = transform.Find("RollLabel").GetComponent<RollLabel>();
        imgLine = transform.Find("RollLabel/progress").GetComponent<Image>();
        //init button
        btnCommpany.onClick_AddListener(() =>
        {
            GameCenter.Single.HideAllPanel();
            GameCenter.Single.ShowPanel(0);
            InitButtons(0);
        });

        btnStock.onClick.AddListener(() =>
        {
            GameCenter.Single.HideAllPanel();
            GameCenter.Single.ShowPanel(1);
            InitButtons(1);
        });

        btnSAndT.onClick.AddListener(() =>
        {
            GameCenter.Single.HideAllPanel();
            GameCenter.Single.ShowPanel(2);
            InitButtons(2);
        });

        btnbar.onClick.AddListener(() =>
        {
            GameCenter.Single.HideAllPanel();
            GameCenter.Single.ShowPanel(3);
            InitButtons(3);
        });

        btnInvestPanel.onClick.AddListener(() =>
        {
            GameCenter.Single.HideAllPanel();
            GameCenter.Single.ShowPanel(4);
            InitButtons(4);
        });

		origanY = labday.rectTransform.anchoredPosition.y;
		rolllabel.OnClick = () =>
        {
            GameCenter.Single.messagePanel.ShowView();
        };
	}

    private void OnEnable()
    {
        // PlayerInfo may not exist yet when this object is first enabled. In that case no handlers
        // are attached here, and AddDeglet can attach them later.
        if(GetObject<PlayerInfo>()!=null)
        {
            GetObject<PlayerInfo>().OnFixedChange += SetFixedMoney;
            GetObject<PlayerInfo>().OnFlowChange += SetFlowMoney;
        }
    }

    private void OnDisable()
    {
        if (GetObject<PlayerInfo>() != null)
        {
            GetObject<PlayerInfo>().OnFixedChange -= SetFixedMoney;
            GetObject<PlayerInfo>().OnFlowChange -= SetFlowMoney;
        }
    }

    public void AddDeglet()
    {
        // Attaches the same two handlers without the null check. Each call adds another
        // subscription, and OnDisable removes one of each.
        GetObject<PlayerInfo>().OnFixedChange += SetFixedMoney;
        GetObject<PlayerInfo>().OnFlowChange += SetFlowMoney;
    }

    /// <summary>
    /// 设置loading的进度条
    /// </summary>
    /// <param name="progress">进度值</param>
    public void SetImageFillAmount(float progress)
    {
        imgLine.fillAmount = progress;
    }


    /// <summary>
    /// 底部按钮的选中状态
    /// </summary>
    /// <param name="i">Button's index</param>
    public void InitButtons(int i)
    {
        // Only the button matching i shows its highlight image, so an index outside 0 to 4 clears
        // all five.
        btnCommpany.transform.Find("Image").gameObject.SetActive(i == 0);
        btnStock.transform.Find("Image").gameObject.SetActive(i == 1);
        btnSAndT.transform.Find("Image").gameObject.SetActive(i == 2);
        btnbar.transform.Find("Image").gameObject.SetActive(i == 3);
        btnInvestPanel.transform.Find("Image").gameObject.SetActive(i == 4);
    }

    /// <summary>
    /// 设置魅力值的显示
    /// </summary>
    /// <param name="value"></param>
    public void SetCharmValue(int value)
    {
        labCharm.text = value.ToString();
    }
    public void SetButton(bool bo)
    {
        // Toggles the parent of the bar button, the Buttons container, so all five bottom buttons
        // show or hide together.
        btnbar.transform.parent.gameObject.SetActive(bo);
    }

    #region 设置相关
    /// <summary>
    /// 设置人物流动资金数额
    /// </summary>
    /// <param name="money">流动总资金</param>
    public void SetFlowMoney(double money)
    {
        // The new animation starts from the previous target, not from the value a running
        // animation had reached.
        lastFloawMoney = (float)flowMoney;
        flowMoney = money;
        // Going from 0 to 500 gives a step of 5, or about 100 frames, while 0 to 50 gives 0.5,
        // which is raised to 1. A zero change sets the step to -1, and the coroutine finishes at
        // once.
        flowOffest = ((float)flowMoney - lastFloawMoney) * 0.01f;
        if (Mathf.Abs(flowOffest) < 1)
        {
            if (flowOffest > 0)
                flowOffest = 1;
            else
                flowOffest = -1;
        }
        if (flowChange != null)
        {
            // A running animation is stopped and the label is set to the old target before the new
            // animation starts.
            StopCoroutine(flowChange);
            labFlowMoney.text = lastFloawMoney.ToUnitString();
        }
        flowChange = StartCoroutine(ChangFlowMoney());
    }

    /// <summary>
    /// 设置角色固定资金数额
    /// </summary>
    /// <param name="money">固定总资金</param>
    public void SetFixedMoney(double money)
    {
        lastFixedMoney = (float)fixedMoney;
        fixedMoney = money;
        // Same stepping rule as flow money: one hundredth of the change, at least 1 in magnitude.
        fixedOffest = ((float)fixedMoney - lastFixedMoney) * 0.01f;
        if (Mathf.Abs(fixedOffest) < 1)
        {
            if (fixedOffest > 0)
                fixedOffest = 1;
            else
                fixedOffest = -1;
        }
        if (fixedChange != null)
        {
            StopCoroutine(fixedChange);
            labFiexdMoney.text = lastFixedMoney.ToUnitString("F0");
        }
        fixedChange = StartCoroutine(ChangFixedMoney());
    }

    public void SetYearMonthDay(DateTime date)
    {
        labday.text = "" + date.Day;
        labmonth.text = "" + date.Month;
        labyear.text = "考拉" + (date.Year - Unit.offsetYear);

        lastDate = date;
    }

    public void SetDayChange(DateTime date)
    {
        // Day and month each slide only if they differ from the last shown date. If
        // SetYearMonthDay never ran, the comparison is against default(DateTime).
        if(lastDate.Day!=date.Day)
        {
            ChangeDay(date.Day, labday.rectTransform);
        }
        if (lastDate.Month != date.Month)
            ChangeDay(date.Month, labmonth.rectTransform);
        if (lastDate.Year != date.Year)
        {
            // The year fades out over 0.5 s, swaps its text when the fade ends, then fades back in
            // over 0.5 s.
            labyear.DOColor(transpareColor, .5f).OnComplete(() =>
            {
                labyear.text = "考拉" + (date.Year - Unit.offsetYear);
                labyear.DOColor(textColor, .5f);
            });
        }
        lastDate = date;
    }
    public void ChangeDay(int i, RectTransform tran)
    {
        // A clone takes the old text at the label's position, slides up 70 units while fading out,
        // and is then destroyed. The real label jumps 70 below, gets the new number and slides
        // back to origanY while fading in, all over 1 s.
        GameObject go = GameObject.Instantiate(tran.gameObject);
        go.transform.SetParent(tran.parent);
        go.transform.localScale = Vector3.one;
        float offsetY = 70;
        go.transform.position = new Vector3(tran.position.x, tran.position.y, tran.position.z);
        tran.anchoredPosition -= new Vector2(0,offsetY);

        go.GetComponent<RectTransform>().DOAnchorPosY(origanY + offsetY, 1);
        tran.DOAnchorPosY(origanY,1);

        Text temptext = go.GetComponent<Text>();
        Text curText = tran.GetComponent<Text>();
        temptext.text = curText.text;
        curText.text = i.ToString();

        curText.color = transpareColor;
        temptext.DOColor(transpareColor, 1).OnComplete(() => { Destroy(go); });
        curText.DOColor(textColor, 1);
    }

    string GetYearNumToString(int num)
    {
        string str = string.Empty;
        // Builds the string from the lowest digit upward, prepending each digit's Unit.NumUnit
        // entry, so 123 gives the entries for 1, 2 and 3 in that order. Zero or a negative number
        // returns an empty string.
        for (; num > 0;)
        {
            str = Unit.NumUnit[num % 10].ToString() + str;
            num /= 10;
        }
        return str;
    }

    /// <summary>
    /// 流动资金增长或减少动画，把当前值设置为正在改变的值
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangFlowMoney()
    {
        isFlowPlay = true;
        // Steps while the remaining gap exceeds one step, then writes the exact target so the
        // final label matches the true total.
        while (Mathf.Abs(lastFloawMoney - (float)flowMoney) > Mathf.Abs(flowOffest))
        {
            lastFloawMoney += flowOffest;
            labFlowMoney.text = lastFloawMoney.ToUnitString("F2");
            yield return 0;
        }
        labFlowMoney.text = flowMoney.ToUnitString("F2");
        lastFloawMoney = (float)flowMoney;
        isFlowPlay = false;
    }
    /// <summary>
    /// 固定资金增长或减少动画，把当前值设置为正在改变的值
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangFixedMoney()
    {
        isFixedPlay = true;
        // Same loop as ChangFlowMoney for the fixed total. isFixedPlay stays true until the label
        // reaches the target.
        while (Mathf.Abs(lastFixedMoney - (float)fixedMoney) > Mathf.Abs(fixedOffest))
        {
            lastFixedMoney += fixedOffest;
            labFiexdMoney.text = lastFixedMoney.ToUnitString("F2");
            yield return 0;
        }
        labFiexdMoney.text = fixedMoney.ToUnitString("F2");
        lastFixedMoney = (float)fixedMoney;
        isFixedPlay = false;
    }
    #endregion
}
