/*
 * Hosts the investment menu: a scrolling column of buttons, four of which open a child panel
 * (robot race, auction, the auction panel's storeroom view, robot research) once the player's
 * unlock manager reports that feature open. Init finds the buttons and child panels, initializes
 * each child, then wires the click handlers. A click hides the button column through
 * SetButtonPanel(false), and the robot race and research panels call SetButtonPanel(true) back
 * through GameCenter.Single.investPanel when they close. SetButtonPanel(true) also fetches
 * PlayerInfo lazily and lays a mask with opening-time text over each locked button, while
 * RefreshView forwards refreshes only to children that are currently active.
 */
using SaveDataPacket;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InvestPanel : BaseGmManage
{
    /// <summary>
    /// Only the horse, auction, storeroom and robot-tech buttons get click handlers; the other four
    /// are hidden on every SetButtonPanel(true).
    /// </summary>
    private ButtonExtend btnStock, btnHorse, btnBuild, btnAuction, btnStoreroom, btntalent, btnRobotTech, btnBuyBuild;
    private GameObject btnsPanel;

    private PlayHoursPanel horsePanel;
    private AuctionPanel auctionPanel;
    private HospitalPanel hospitalPanel;
    private StockPanel stockPanel;
    private RobotRacePanel robotManage;
    private RobotTechPanel robotTech;

    /// <summary>
    /// Fetched lazily in SetButtonPanel(true), not in Init; the click handlers read it, so they
    /// depend on that call at the end of Init having found a PlayerInfo.
    /// </summary>
    private PlayerInfo play;
    public override void Init()
    {
        base.Init();
        btnsPanel = transform.Find("Buttons/Scroll View/Viewport/Content").gameObject;
        btnStock = btnsPanel.transform.Find("BtnStock").GetComponent<ButtonExtend>();
        btnHorse = btnsPanel.transform.Find("BtnHorse").GetComponent<ButtonExtend>();
        btnBuild = btnsPanel.transform.Find("BtnBuild").GetComponent<ButtonExtend>();
        btnAuction = btnsPanel.transform.Find("BtnAuction").GetComponent<ButtonExtend>();
        btnStoreroom = btnsPanel.transform.Find("BtnStoreroom").GetComponent<ButtonExtend>();
        btntalent = btnsPanel.transform.Find("Btntalent").GetComponent<ButtonExtend>();
        btnBuyBuild = btnsPanel.transform.Find("BtnBuyBuild").GetComponent<ButtonExtend>();
        btnRobotTech=btnsPanel.transform.Find("BtnRobotTech").GetComponent<ButtonExtend>();
        
        // Each child panel is initialized here, before any button handler can show it.
        robotManage = transform.Find("RobotRacePanel").GetComponent<RobotRacePanel>();
        robotManage.Init();
        auctionPanel = transform.Find("AuctionPanel").GetComponent<AuctionPanel>();
        auctionPanel.Init();
        robotTech =transform.Find("RobotTechPanel").GetComponent<RobotTechPanel>();
        robotTech.Init();
        stockPanel = transform.Find("StockPanel").GetComponent<StockPanel>();
        stockPanel.Init();
        // Each handler checks the same unlock id that SetButtonPanel uses for that button's mask
        // ("1" here), then shows the child, raises its first-time tip and hides the button column
        // so only the child is visible.
        btnHorse.onClick_AddListener(() =>
         {
             if (play.unLockManage.GetUnLockState("1", true))
             {
                 robotManage.ShowView();
                 play.unLockManage.SetShowFirstTips("22");
                 SetButtonPanel(false);
             }
         });
        btnAuction.onClick.AddListener(() =>
        {
            if (play.unLockManage.GetUnLockState("4", true))
            {
                auctionPanel.ShowView();
                play.unLockManage.SetShowFirstTips("23");
                SetButtonPanel(false);
            }
        });
        // The storeroom has no panel of its own; it enters the auction panel through InitCollect
        // instead of ShowView.
        btnStoreroom.onClick.AddListener(() =>
        {
            if (play.unLockManage.GetUnLockState("7", true))
            {
                auctionPanel.InitCollect();
                play.unLockManage.SetShowFirstTips("24");
                SetButtonPanel(false);
            }

        });

        btnRobotTech.onClick_AddListener(()=>
            {
                if (play.unLockManage.GetUnLockState("6", true))
                    {
                        robotTech.ShowView();
                        play.unLockManage.SetShowFirstTips("21");
                        SetButtonPanel(false);
                    }
            });
        SetButtonPanel(true);
    }
    /// <summary>
    /// With false only the column is hidden. With true the column is shown and each of the four
    /// feature buttons gets its mask: a locked feature shows the mask with its opening-time text
    /// through SetButtonShow, an unlocked one hides it. If no PlayerInfo can be found yet, the
    /// method returns right after showing the column and leaves the masks as they were.
    /// </summary>
    public void SetButtonPanel(bool isActive)
    {
        btnsPanel.SetActive(isActive);
        if (isActive == false)
        {
            return;
        }
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        if (play == null)
        {
            return;
        }
        if (!play.unLockManage.GetUnLockState("1", false))
        {
            SetButtonShow(btnHorse.transform, play.unLockManage.GetOpenPlayTime("1"));
        }
        else
        {
            btnHorse.transform.Find("mask").gameObject.SetActive(false);
        }
        if (!play.unLockManage.GetUnLockState("4", false))
        {
            SetButtonShow(btnAuction.transform, play.unLockManage.GetOpenPlayTime("4"));
        }
        else
        {
            btnAuction.transform.Find("mask").gameObject.SetActive(false);
        }
        if (!play.unLockManage.GetUnLockState("7", false))
        {
            SetButtonShow(btnStoreroom.transform, play.unLockManage.GetOpenPlayTime("7"));
        }
        else
        {
            btnStoreroom.transform.Find("mask").gameObject.SetActive(false);
        }
        
        if (!play.unLockManage.GetUnLockState("6", false))
        {
            SetButtonShow(btnRobotTech.transform, play.unLockManage.GetOpenPlayTime("6"));
        }
        else
        {
            btnRobotTech.transform.Find("mask").gameObject.SetActive(false);
        }
        // These four buttons are hidden on every call whatever their unlock state.
        btnStock.gameObject.SetActive(false);
        btnBuild.gameObject.SetActive(false);
        btntalent.gameObject.SetActive(false);
        btnBuyBuild.gameObject.SetActive(false);
    }
    public override void ShowView()
    {
        base.ShowView();
        SetButtonPanel(true);
    }
    /// <summary>
    /// Hides every child panel it holds plus the Bottom bar, which the child panels share for their
    /// back button and title.
    /// </summary>
    public override void HideView()
    {
        base.HideView();
        auctionPanel.gameObject.SetActive(false);
        stockPanel.gameObject.SetActive(false);
        robotManage.gameObject.SetActive(false);
        robotTech.gameObject.SetActive(false);
        transform.Find("Bottom").gameObject.SetActive(false);
    }
    /// <summary>
    /// Expects tran to have a child named mask whose first child carries a Text; con becomes that
    /// text.
    /// </summary>
    public void SetButtonShow(Transform tran, string con)
    {
        tran.Find("mask").gameObject.SetActive(true);
        tran.Find("mask").GetChild(0).GetComponent<Text>().text = con;
    }
    /// <summary>
    /// Refreshes only what is visible: the button column if it is active, and each child that
    /// reports IsActive. The research panel is refreshed by calling its ShowView again, which
    /// rebuilds its whole list.
    /// </summary>
    public override void RefreshView()
    {
        base.RefreshView();
        if (btnsPanel.gameObject.activeSelf)
        {
            SetButtonPanel(true);
        }
        if (robotManage.IsActive())
        {
            robotManage.InitShow();
        }
        if (auctionPanel.IsActive())
        {
            auctionPanel.RefreshView();
        }
        if (stockPanel.IsActive())
        {
            stockPanel.RefreshPanelShow();
        }
        if(robotTech.IsActive())
        {
            robotTech.ShowView();
        }
    }
}
