/*
 * A list row for one raw item a company needs. Init must run first, and it hides the buy button.
 * InitMakeNeed fills in the item's stock count, name and icon from the "Item" data, along with the
 * price addition, price trend and price from PlayerInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;

public class RawItem : BaseGmManage {
    private Text name;
    private Text num;
    private Text price;
    private Text trend;
    private Text addtion;
    private ButtonExtend btnBuy;

    private SaveDataPacket.MakeNeedItem item;

    private string itemID;
    private string itemName;

    private Image icon;
    public override void Init()
    {
        base.Init();
        name = transform.Find("name").GetComponent<Text>();
        num = transform.Find("num").GetComponent<Text>();
        price = transform.Find("price").GetComponent<Text>();
        trend = transform.Find("trend").GetComponent<Text>();
        btnBuy = transform.Find("Button").GetComponent<ButtonExtend>();
        icon = transform.Find("icon").GetComponent<Image>();
        addtion = transform.Find("addtion").GetComponent<Text>();
        btnBuy.gameObject.SetActive(false);
    }
    public void InitMakeNeed(string makeneed, Company com)
    {
        var play = GetObject<PlayerInfo>();
        num.text = "" + (int)play.packet.getNum(makeneed);
        itemID = makeneed;
        XmlData data = new XmlData("Item");
        name.text = data[makeneed]["name"];
        float add = play.GetMakeByRawMoneyAddition(itemID,com.typeid);
        // A multiplier of exactly 1 shows "0". Any other value shows the percentage above 1, so
        // 1.125 shows "12.50%".
        addtion.text = add == 1f ? "0": ((add-1) * 100).ToString("F2") + "%";
        itemName = name.text;
        icon.gameObject.SetActive(true);
        icon.sprite = GameCenter.Single.LoadItemIcon(data[makeneed]["icon"]);
       

        float diff = play.GetItemSpread(itemID);

        trend.text = diff.ToString("F0");
        
        // A positive spread is red with an explicit plus sign. A negative spread is green and
        // keeps the minus sign from formatting. Zero is black.
        if (diff > 0)
        {
            trend.color = ConfigColor.red;
            trend.text = "+" + diff.ToString("F0");
        }
        else if (diff < 0)
            trend.color = ConfigColor.greenColor;
        else
            trend.color = ConfigColor.Black;
        // The test uses the buy price without a company type, but the buy price shown is the one
        // for this company's type. When that test fails, the type-specific sell price is shown
        // instead.
        if (play.GetItemBuyPrice(makeneed) > 0)
        {
            price.text = play.GetItemBuyPrice(makeneed,com.typeid).ToString("F0");
        }
        else
        {
            price.text = play.GetItemSellPrice(makeneed,com.typeid).ToString("F0");
        }
      

    }
}
