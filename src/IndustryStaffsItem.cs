/*
 * Shows one production line as a list row, with its staff count, daily output, product inputs and
 * cost, and a progress bar that moves only while the line works. The owner must assign the
 * ChangProduct and ShowMakeStaff delegates that the buttons invoke. InitView must supply the line
 * before Update runs, because every frame reads it. StartRefreshProgress sets flags each frame,
 * and RefreshView uses them to colour the inputs or the cost red.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using UnityEngine.Events;
using System;
using DG.Tweening;
public class IndustryStaffsItem : BaseGmManage
{
    public int speed=10;
    Text labStaffs;
    Text labMake;
    ButtonExtend btnChange;
    ButtonExtend btnManage;
    Image progress;
    Text labinfoW;
    Text labinfoB;
    /// <summary>
    /// Index 0 is the idle label; the other entries are picked at random for each working cycle.
    /// </summary>
    private string[] labelinfo;
    ProductLine industry;
    MellaZo.XmlData itemdata;
    private Text labState;
    private Image imgIcon;
    PlayerInfo play;


    public UnityAction<Industry, bool> ChangProduct;
    public UnityAction<Industry> ShowMakeStaff;

    public override void Init()
    {
        base.Init();

        labStaffs = transform.Find("item/num").GetComponent<Text>();
        imgIcon = transform.Find("trage/Image").GetComponent<Image>();
        labState = transform.Find("trage/state").GetComponent<Text>();
        labMake = transform.Find("trage/num").GetComponent<Text>();
        btnManage = transform.Find("item/Button").GetComponent<ButtonExtend>();
        btnChange = transform.Find("trage/Button").GetComponent<ButtonExtend>();
        labinfoW = transform.Find("progress/Text").GetComponent<Text>();
        labinfoB = transform.Find("progress").Find("progress/Text").GetComponent<Text>();
        progress = transform.Find("progress/progress").GetComponent<Image>();

        XmlData xddefault = new MellaZo.XmlData("DefaultValue");
        itemdata = new XmlData("Item");

        labelinfo = xddefault["IndustryLabel"]["value"].Split(';');
        progress.fillAmount = 0;
        labinfoB.text = labelinfo[0];
        labinfoW.text = labinfoB.text;
        btnChange.onClick_AddListener(() =>
        {
            ChangProduct(industry, false);
        });

        btnManage.onClick_AddListener(() =>
        {
            ShowMakeStaff(industry);
        });
    }

    public void InitView(Industry industry)
    {
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        this.industry = industry as ProductLine;

        RefreshView();
        // A random speed and starting fill stop rows that are built together from moving in step.
        speed = RandomTool.GetRandom(5, 50);
        progress.fillAmount = RandomTool.GetRandom(0, 100) * 0.01f;
        last = (industry as ProductLine).GetNowProductPanel();

    }
    public override void RefreshView()
    {
        base.RefreshView();
        ProductLine product = this.industry;
        this.labStaffs.text = product.GetData().Staffs.Num + "人" + "\n" + product.GetStaffsMakeNum().ToString("F0")+"/天";

        string color;

        // The flags come from StartRefreshProgress, so the colours reflect the state found on the
        // last frame before this refresh.
        if (isNoRaw)
        {
            color = ColorUtility.ToHtmlStringRGB(ConfigColor.red);

           
        }
        else
        {
            color = ColorUtility.ToHtmlStringRGB(ConfigColor.Black);
        }
        string needItemstring = "<color=#" + color + ">[";
        for (int i = 0; i < product.needitem.Length; i++)
        {
            needItemstring += itemdata[product.needitem[i].Id]["name"] + "x" + product.needitem[i].Num;
        }
        needItemstring += "]</color>";
        if (isNoMoney)
        {
            color = ColorUtility.ToHtmlStringRGB(ConfigColor.red);
        }
        else
        {
            color = ColorUtility.ToHtmlStringRGB(ConfigColor.Black);
        }

        // The cost is the configured makecost times the player's addition factor for this product
        // and company type.
        labMake.text=itemdata[product.productId]["name"]+ needItemstring+"<color=#" + color + ">\n生产成本:" + MyConvert.StringToInt(itemdata[product.productId]["makecost"])*play.GetMakeCostAddition(product.productId,industry.com.typeid) + "</color>";

        imgIcon.sprite= GameCenter.Single.LoadItemIcon(itemdata[product.productId]["icon"]);
    }
    public void Update()
    {
        StartRefreshProgress();
    }

    bool isChange = false;
    bool isNoMoney = false;
    bool isNoRaw = false;

    void StartRefreshProgress()
    {
        // isChange makes an idle line reset the bar and check its cause once per idle stretch, not
        // on every frame.
        if (industry.iswork == false)
        {
            if (isChange)
            {
                return;
            }
            isChange = true;
            progress.fillAmount = 0;
            labinfoB.text = labelinfo[0];
            labinfoW.text = labinfoB.text;
            isPlayTween = false;
            // No staff shows no cause. Otherwise, money for less than one unit marks the cost red,
            // and any other cause is treated as missing inputs.
            if (industry.GetStaffNum() == 0)
            {
                labState.text = "";
            }
            else if (industry.MoneyCanMake() < 1)
            {
                isNoMoney = true;
            }
            else
            {
                isNoRaw = true;
            }
            return;
        }

        if (progress.fillAmount == 0)
        {
            // A new cycle takes a label from index 1 upward, which skips the idle label.
            labinfoB.text = labelinfo[RandomTool.GetRandom(1,labelinfo.Length)];
             labinfoW.text = labinfoB.text;
            speed = RandomTool.GetRandom(5, 50);
        }

        // Speed is percent per second: at 20 the bar fills in 5 seconds. Image clamps fillAmount
        // to 1, which lets the equality test catch the end of the cycle.
        progress.fillAmount += Time.deltaTime*speed*0.01f;
        if (progress.fillAmount == 1)
        {
            progress.fillAmount = 0;
        }

        labState.text = "";

        // Clearing the flags while the line works lets the next idle stretch check its cause
        // again.
        isChange = false;
        isNoRaw = false;
        isNoMoney = false;
    }

    bool isPlayProg = false;
    bool isPlayTween = false;
    float last = 0;

    void StartPlayProgress()
    {
        isPlayTween = true;
       

        labinfoB.text = labelinfo[RandomTool.GetRandom(1, labelinfo.Length)];
        labinfoW.text = labinfoB.text;
        progress.fillAmount = 1 - progress.fillAmount;
        progress.DOFillAmount(1, 3 * (1 - progress.fillAmount)).OnComplete(() => {
            StartPlayProgress();
        });

    }
    public float m_time;

    public void OnDisable()
    {
        isPlayProg = false;
        isPlayTween = false;
        // progress is assigned only in Init, so this check covers a disable before Init; the tween
        // is killed and the bar goes back to its idle label.
        if (progress != null)
        {
            progress.DOKill();
            progress.fillAmount = 0;
            labinfoB.text = labelinfo[0];
            labinfoW.text = labinfoB.text;
        }


    }
}
