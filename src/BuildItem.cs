/*
 * Fills one building row in three layouts: on offer for purchase, already owned, or a plain icon,
 * title, description and time entry that reuses the same three labels. The buy and sell layouts
 * remove any earlier click listener first, because the same row can be shown again for another
 * building.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;

public class BuildItem : BaseGmManage
{
    private Text labroomNum;
    private Text labaddress;
    private Text labprice;
    private ButtonExtend btnClick;
    private Image imgIcon;

    public override void Init()
    {
        base.Init();
        labroomNum = transform.Find("roomNum").GetComponent<Text>();
        labaddress = transform.Find("address").GetComponent<Text>();
        labprice = transform.Find("price").GetComponent<Text>();
        btnClick = transform.Find("Button").GetComponent<ButtonExtend>();
        imgIcon = transform.Find("Image").GetComponent<Image>();

    
    }

    public void InitShowBuy(Sprite icon, int room, string address, float price,bool isSell,UnityEngine.Events.UnityAction action)
    {
        labroomNum.text = "容纳人数:" + room + "";
        labaddress.text = "地址:" + address;
        imgIcon.sprite = icon;
        labprice.text = "总价:" + price.ToUnitString();

        btnClick.onClick_RemoveAllListener();
        btnClick.onClick_AddListener(action);
        // A sold building shows the sold caption and its button is made non-interactive, so the
        // purchase action can't fire.
        if (isSell)
        {
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "已售出";
        }
        else
        {
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "购买";
        }

        btnClick.interactable =!isSell;
    }


    public void InitShowSell(Sprite icon, int room, string address, float price,string com,UnityEngine.Events.UnityAction action,UnityEngine.Events.UnityAction sllot)
    {
        // The assigned company label is appended to the capacity line after a tab.
        labroomNum.text = "容纳人数:" + room + "\t分配:" + com ;
        labaddress.text = "地址:" + address;
        imgIcon.sprite = icon;
        // The sell price uses plain ToString, unlike the unit formatting of the buy price.
        labprice.text = "总价:" + price.ToString();

        btnClick.onClick_RemoveAllListener();
        btnClick.onClick_AddListener(action);

        btnClick.interactable = true;
       
         btnClick.transform.GetChild(0).GetComponent<Text>().text = "出售";
        
    }

    /// <summary>
    /// The button and its listeners are left as they were.
    /// </summary>
    public void ShowContect(Sprite icon, string title, string des, string time)
    {
        labroomNum.text = title;
        labaddress.text = des;
        imgIcon.sprite = icon;
        labprice.text = time;
    }

}
