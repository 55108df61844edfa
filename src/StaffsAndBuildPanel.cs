/*
 * Lists a company's branch buildings and lets the player sell one or start buying another.
 * StaffsAndBuildPanel.ShowView(Company) reads the company's build records, looks up icon, room
 * count and price in houseData, and hands each record to a pooled SABBuildItem through
 * InitShowSell together with a sell callback. Confirming a sale calls SellBuildData, re-runs
 * ShowView for the same company and refreshes IndustryInfo. The buy button opens IndustryInfo's
 * buildPanel for the company's typeid.
 */
using System;
using System.Collections.Generic;
using MellaZo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



/// <summary>
/// 描述:分店信息单体
/// 时间：2018年1月12日15:49:24
/// </summary>
public class SABBuildItem : BaseGmManage
{
    private Text labStaffsNum;
    private Text labAddress;
    private Text labprice;

    private Image buildIcon;

    private ButtonExtend btnSell;

    public override void Init()
    {
        base.Init();
        buildIcon = transform.Find("Image").GetComponent<Image>();
        labStaffsNum = transform.Find("roomNum").GetComponent<Text>();
        labAddress = transform.Find("address").GetComponent<Text>();
        labprice = transform.Find("price").GetComponent<Text>();
        btnSell = transform.Find("Button").GetComponent<ButtonExtend>();
       
    }

    /// <summary>
    /// Every listener is removed before the new one is added because rows are reused; otherwise a
    /// recycled row would keep the callback of the building it showed before.
    /// </summary>
    public void InitShowSell(Sprite icon, int room, string address,int price, UnityAction action)
    {
        labStaffsNum.text = "容纳员工:" + room + "个";
        labAddress.text = "地址:" + address;
        buildIcon.sprite = icon;
        labprice.text = "总价:" + price.ToUnitString(string.Empty);
        btnSell.onClick_RemoveAllListener();
        btnSell.onClick_AddListener(action);
        btnSell.interactable = true;
        btnSell.transform.GetChild(0).GetComponent<Text>().text = "出售";
        
    }

}

/// <summary>
/// 描述：房产信息打板
/// 时间：2018年1月12日15:17:27
/// </summary>
public class StaffsAndBuildPanel : PopupUIbase
{
    // 购买房产
    private ButtonExtend btnBuyBuild;
    // 分店列表
    private ItemManage<SABBuildItem> builditem;

    private PlayerInfo player;
    private Company com;
    public override void Init()
    {
        base.Init();

        builditem = new ItemManage<SABBuildItem>(transform.Find("build/Viewport/Content").Find("BuildItem").GetComponent<SABBuildItem>());
        btnBuyBuild = transform.Find("build/Viewport/Content").Find("buyBuild").GetComponent<ButtonExtend>();

        btnBuyBuild.onClick_AddListener(() =>
        {
            // This uses the company stored by the last ShowView, so ShowView must run before the
            // button is pressed.
            this.GetObject<IndustryInfo>().buildPanel.InitBuyBuild(com.typeid, true);
            player.unLockManage.SetShowFirstTips("17",null);
        });

        // Tapping the mask closes the panel.
        OnClickMask += HideView;
    }

    public void ShowView(Company com)
    {
        this.com = com;
        if (player == null)
        {
            player = GetObject<PlayerInfo>();
        }
        List<SaveDataPacket.BuildData> buildDataList = player.buildManage.GetAllComBuild(com.typeid);
        // With no branches the panel hides and a hint explains why. This also happens after the
        // last branch is sold, since the sell callback re-runs ShowView.
        if (buildDataList.Count == 0)
        {
            HideView();
            GetObject<HintPanel>().ShowHint(
                "提示",
                "暂未购置分店",
                new string[] { "确定" },
                new UnityAction[] { () => {
                GetObject<HintPanel>().HideView();
                } });
            return;
        }
        builditem.HideAll();
        for (int i = 0; i < buildDataList.Count; i++)
        {
            // buildData is declared inside the loop body, so each sell callback captures its own
            // record rather than the last one.
            var buildData = buildDataList[i];
            var item = builditem.Instantiate();
            string icon = player.buildManage.houseData[buildData.Id]["icon"];
            int room = player.buildManage.houseData[buildData.Id]["room"].StringToInt();
            int price = player.buildManage.houseData[buildData.Id]["price"].StringToInt();
            //出售的价格计算需要乘以出售的比例值
            price = (int)(price * 0.01f * player.buildManage.GetBuildData().TodayFee);
            string address = player.buildManage.GetAddressString(buildData);
            item.InitShowSell(GameCenter.Single.LoadBuildIcon(icon), room, address, price,() =>
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint(
                    "提示",
                    "无住处的员工将在次日辞职，\n出售后将抽取" + player.buildManage.houseFee + "%的中介费\n是否确实出售",
                    new string[] { "取消", "确定" },
                    new UnityAction[]{()=>
                    {
                        ObjectManage.GM.GetObject<HintPanel>().HideView();
                    },
                    ()=>
                    {
                        ObjectManage.GM.GetObject<HintPanel>().HideView();
                        // The hint is closed before the sale, so a hint shown by the rebuild, such
                        // as the no-branches one, is not immediately hidden.
                        player.buildManage.SellBuildData(buildData);
                        ShowView(this.com);
                        GetObject<IndustryInfo>().RefreshView();
                    }
                    });
            });
        }
        // The buy button is moved to the end of Content so that it follows the branch rows in
        // sibling order.
        btnBuyBuild.transform.SetAsLastSibling();

        ShowView();
    }
}
