/*
 * One row of the stock list. Init caches the name, price, change, holding and cost labels plus the
 * row's button. InitView fills them and colours the whole row by the sign of the daily change.
 * btnClick is public so the list owner can attach the click handler.
 */
using MellaZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// 股票列表
/// </summary>
public class StockListItem : BaseGmManage
{
    #region

    Text labname, labmoney, labup, labhave, labget;

    public ButtonExtend btnClick;

    #endregion
    public override void Init()
    {
        base.Init();
        labname = transform.Find("name").GetComponent<Text>();
        labmoney = transform.Find("money").GetComponent<Text>();
        labup = transform.Find("up").GetComponent<Text>();
        labhave = transform.Find("have").GetComponent<Text>();
        labget = transform.Find("get").GetComponent<Text>();
        btnClick = this.transform.GetComponent<ButtonExtend>();
    }

    public void InitView(string name, float money, float up, long have, float get)
    {
        labname.text = name;
        labmoney.text = money.ToString("F2");
        // up is a fraction: 0.035 is shown as "3.5%".
        labup.text = (up * 100).ToString("F1") + "%";
        // A rise turns every label red, a fall turns them green and no change turns them black;
        // NaN matches none of the branches and keeps the previous colours.
        if (up > 0)
        {
            labup.color = ConfigColor.red;
            labname.color = ConfigColor.red;
            labmoney.color = ConfigColor.red;
            labhave.color = ConfigColor.red;
            labget.color = ConfigColor.red;
        }
        else if (up < 0)
        {
            labup.color = ConfigColor.greenColor;
            labname.color = ConfigColor.greenColor;
            labmoney.color = ConfigColor.greenColor;
            labhave.color = ConfigColor.greenColor;
            labget.color = ConfigColor.greenColor;
        }
        else if (up == 0)
        {
            labup.color = ConfigColor.Black;
            labname.color = ConfigColor.Black;
            labmoney.color = ConfigColor.Black;
            labhave.color = ConfigColor.Black;
            labget.color = ConfigColor.Black;
        }
        labhave.text = have.ToUnitString();
        labget.text = get.ToString("F2");
    }


}
