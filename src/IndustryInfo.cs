/*企业信息*/
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Drives a company detail screen. Init looks up child panels, labels and buttons by hierarchy path
/// and wires the button handlers. InitIndustry binds a Company, derives its raw-material list and
/// builds the make-and-sell view. Update refreshes company figures every frame, and while isShow is
/// set it also refreshes product lines, sell info and raw rows without relayout. The back button
/// and SetButtonState switch between the menu of section buttons and one open section. The
/// AutoLayOut coroutine re-enables containers over successive frames, and isLayOutOver guards it
/// from re-entry and pauses row refreshes. Init must run first, and most handlers also need
/// InitIndustry to have set industry and play.
/// </summary>
public class IndustryInfo : BaseGmManage
{
    /// <summary>
    /// Company bound by InitIndustry; nearly every handler and refresh reads it, so they are only
    /// valid after InitIndustry has run.
    /// </summary>
    Company industry;
    ButtonExtend btnBack;
    Text labName, labtitle2;
    /*原料*/
    RawItem prefabRawItem;
    /*公司参数*/
    Text labComName;
    Text labInfo;
    Text labComMoney;
    Text labStaffInfo;
    ButtonExtend btnhire;
    ButtonExtend btnfire, btnInto, btnOut, btnStaffsSet;
    /*销售参数*/
    Text labSellInfo;
    Text labSellNum;
    Image imgSellIcon;
    Text labSellStaff;
    ButtonExtend btnAdvert;
    ButtonExtend btnChangeSell;
    /// <summary>
    /// Pool of cloned RawItem rows; rows are hidden rather than destroyed and reused through
    /// GetDisableItem.
    /// </summary>
    List<RawItem> rawItems;
    ButtonExtend batchBuy;
    ButtonExtend btnFold;
    /*播放器*/
    PlayerInfo play;
    ChangeProductPanel changePanel;
    /*管理员界面*/
    public ManageStaffPanel managestaff;
    SetManagersPanel setManagerPanel;
    BuyRawPanel buyRawPanel;
    /// <summary>
    /// Holds one row per ProductLine, built by InitMakeAndSell from the template row found in Init.
    /// </summary>
    ItemManage<IndustryStaffsItem> staffsItem;
    /// <summary>
    /// Ids of buyable raw materials without duplicates; InitIndustry clears it and RefreshRawList
    /// only appends to it.
    /// </summary>
    protected List<string> rawList;
    Transform makeAndSellPanel;//生产与销售父物体
    Transform SellPanel;
    Transform CommpanyInfo;
    /// <summary>
    /// True while no AutoLayOut pass is running; RefreshMake skips row refreshes and AutoLayOut
    /// refuses to start while it is false.
    /// </summary>
    private bool isLayOutOver = true;
    ButtonExtend btnLineAdd;
    /// <summary>
    /// Fetched lazily on the first invest or withdraw click, so Update checks it for null before
    /// refreshing.
    /// </summary>
    ChangeValuePanel monyChangePanel;
    GameObject BtnPanel;
    Button btnMAS, btnSM, btnCSAT, btnManager, btnCooper;
    /*员工与分店面板*/
    StaffsAndBuildPanel staffsAndBuildPanel;
    //科技与技术支持界面
    ScienceAndTechnologyPanel SATPanel;
    ScienceAndTechnologyPanel CompeletSATPanel;
    //建造界面
    public BuildPanel buildPanel;
    //管理层界面
    public ManagerPanel managerPanel;
    ManagerInfoPanel MIPanel;
    //合作关系界面
    CooperPanel coomperationPanel;
    //合作曲线//分店建造
    CoomperationInfoItem coomperationItem;
    BuildInfoItem buildInfo;

    public override void Init()
    {
        base.Init();
        AddObject(this);
        rawItems = new List<RawItem>();
        managerPanel = transform.Find("ManagerPanel").GetComponent<ManagerPanel>();
        managerPanel.Init();
        buildPanel = transform.Find("BuildPanel").GetComponent<BuildPanel>();
        buildPanel.Init();
        staffsAndBuildPanel = transform.Find("StaffsAndBuildPanel").GetComponent<StaffsAndBuildPanel>();
        staffsAndBuildPanel.Init();
        coomperationPanel = transform.Find("CooperPanel").GetComponent<CooperPanel>();
        coomperationPanel.Init();
        CompeletSATPanel = transform.Find("ScienceAndTechnologyPanel").GetComponent<ScienceAndTechnologyPanel>();
        CompeletSATPanel.Init();
        CommpanyInfo = transform.Find("Com");
        btnBack = transform.Find("Bottom/Back").GetComponent<ButtonExtend>();
        labName = transform.Find("Bottom/Text").GetComponent<Text>();
        labtitle2 = transform.Find("Bottom/title1").GetComponent<Text>();
        makeAndSellPanel = transform.Find("MakeAndSell");
        Transform content = makeAndSellPanel.Find("Viewport/Content");
        MIPanel = content.Find("ManagerInfoPanel").GetComponent<ManagerInfoPanel>();
        MIPanel.Init();
        SATPanel = content.Find("ScienceAndTechnologyPanel").GetComponent<ScienceAndTechnologyPanel>();
        SATPanel.Init();

        prefabRawItem = content.Find("Buy/RawContent/RawItem").GetComponent<RawItem>();
        labSellInfo = content.Find("Sell/Content").Find("info/num").GetComponent<Text>();
        imgSellIcon = content.Find("Sell/Content").Find("num/Image").GetComponent<Image>();
        labSellStaff = content.Find("Sell/Content").Find("info/name").GetComponent<Text>();
        labSellNum = content.Find("Sell/Content").Find("num/num").GetComponent<Text>();
        btnAdvert = content.Find("Sell/Content").Find("info/Button").GetComponent<ButtonExtend>();
        btnChangeSell = content.Find("Sell/Content").Find("num/Button").GetComponent<ButtonExtend>();
        changePanel = transform.Find("ChangeProduct").GetComponent<ChangeProductPanel>();
        batchBuy = content.Find("Buy/head/batchBuy").GetComponent<ButtonExtend>();
        btnFold = content.Find("Buy/head/fold").GetComponent<ButtonExtend>();
        buildInfo = content.Find("shopBuild").GetComponent<BuildInfoItem>();
        buildInfo.Init();
        coomperationItem = content.Find("Cooperation").GetComponent<CoomperationInfoItem>();
        coomperationItem.Init();
        BtnPanel = transform.Find("buttonPanel").gameObject;
        btnMAS = BtnPanel.transform.Find("Viewport/Content/btnMakeAndSell").GetComponent<Button>();
        btnSM = BtnPanel.transform.Find("Viewport/Content/btnStaffsManage").GetComponent<Button>();
        btnCSAT = BtnPanel.transform.Find("Viewport/Content/btnComSAT").GetComponent<Button>();
        btnManager = BtnPanel.transform.Find("Viewport/Content/btnManager").GetComponent<Button>();
        btnCooper = BtnPanel.transform.Find("Viewport/Content/btnCooperation").GetComponent<Button>();

        /*批量采购*/
        batchBuy.onClick_AddListener(() =>
        {
            // buyRawPanel is assigned near the end of Init, which is fine because the lambda reads
            // it only at click time.
            buyRawPanel.InitView(material, rawList, industry.typeid, industry);
        });
        /*收起采购*/
        btnFold.onClick_AddListener(() =>
        {
            // The fold button's Y scale doubles as its state: 1 means expanded and -1 means
            // folded. While the 0.2s DOScaleY tween runs, the scale is in between, so neither
            // branch matches and clicks are ignored until it ends.
            if (btnFold.transform.localScale.y == 1)
            {
                // Clearing isRefeshRaw stops RefreshShowBuyRaw from rebuilding rows, so the hidden
                // rows stay hidden on later frames.
                industry.isRefeshRaw = false;
                btnFold.transform.DOScaleY(-1, 0.2f);
                prefabRawItem.gameObject.SetActive(false);
                ClearRawList();
                StartCoroutine(AutoLayOut());
            }
            else if (btnFold.transform.localScale.y == -1)
            {
                // Unfolding does not rebuild rows here; the next refresh sees isRefeshRaw set and
                // reshows one row per rawList entry.
                industry.isRefeshRaw = true;
                prefabRawItem.gameObject.SetActive(true);
                btnFold.transform.DOScaleY(1, 0.2f);
            }
        });
        /*公司参数*/
        labInfo = transform.Find("Com/info").GetComponent<Text>();
        labComName = transform.Find("Com/title").GetComponent<Text>();
        labComMoney = transform.Find("Com/staff").GetComponent<Text>();
        btnInto = transform.Find("Com/btnInto").GetComponent<ButtonExtend>();
        btnOut = transform.Find("Com/btnOut").GetComponent<ButtonExtend>();
        btnStaffsSet = transform.Find("Com/btnstaffs").GetComponent<ButtonExtend>();

        labStaffInfo = transform.Find("Com/Staffs/staff").GetComponent<Text>();
        btnhire = transform.Find("Com/Staffs/btnhire").GetComponent<ButtonExtend>();
        btnfire = transform.Find("Com/Staffs/btnfire").GetComponent<ButtonExtend>();
        btnLineAdd = content.Find("Staffs/Content").Find("addLine/Button").GetComponent<ButtonExtend>();
        setManagerPanel = transform.Find("SetManagersPanel").GetComponent<SetManagersPanel>();
        setManagerPanel.Init();

        //投资
        btnInto.onClick_AddListener(() =>
        {
            // Lazy lookup of the shared ChangeValuePanel, done once and then kept in the field.
            if (monyChangePanel == null)
            {
                monyChangePanel = GetObject<ChangeValuePanel>();
            }
            monyChangePanel.ShowIntoMoney(industry);

            play.unLockManage.SetShowFirstTips("2", null);
        });
        //撤资
        btnOut.onClick_AddListener(() =>
        {
            if (monyChangePanel == null)
            {
                monyChangePanel = GetObject<ChangeValuePanel>();
            }
            monyChangePanel.ShowOutMoney(industry);
            play.unLockManage.SetShowFirstTips("3", null);
        });
        //生产线订购
        btnLineAdd.onClick_AddListener(() =>
        {
            // After a line is bought, the callback re-runs InitIndustry so the new ProductLine
            // gets a row and the add-line button limit is rechecked.
            industry.BuyProductLine(() =>
            {
                InitIndustry(industry);
            });
            play.unLockManage.SetShowFirstTips("16", null);
        });
        btnStaffsSet.onClick_AddListener(() =>
        {
            managestaff.ShowMakeStaff(industry);
            play.unLockManage.SetShowFirstTips("14", null);
        });

        //开除员工
        btnfire.onClick_AddListener(() =>
        {
            managestaff.ShowMakeStaffFire(industry);
            play.unLockManage.SetShowFirstTips("5", null);
        });

        //聘用员工
        btnhire.onClick_AddListener(() =>
        {
            managestaff.ShowMakeStaffHire(industry);
            play.unLockManage.SetShowFirstTips("4", null);
        });

        changePanel.Init();
        // Whenever a product is picked in the change panel, the sell, raw and line views are
        // refreshed through RefreshLabel.
        changePanel.OnSelect = RefreshLabel;
        /*返回按钮*/
        btnBack.onClick_AddListener(() =>
        {
            // The checks run in order. If the menu is showing, the whole screen closes and panel 0
            // is shown. If make-and-sell is open, or a layout pass is mid-run (AutoLayOut briefly
            // deactivates makeAndSellPanel, so activeSelf can read false), the screen also closes.
            // Otherwise the first active section is hidden and the menu returns.
            if (BtnPanel.gameObject.activeSelf)
            {
                gameObject.SetActive(false);
                ClearRawList();
                GameCenter.Single.ShowPanel(0);
            }
            else if (makeAndSellPanel.gameObject.activeSelf || !isLayOutOver)
            {
                makeAndSellPanel.gameObject.SetActive(false);
                gameObject.SetActive(false);
                ClearRawList();
                GameCenter.Single.ShowPanel(0);
            }
            else if (staffsAndBuildPanel.IsActive())
            {
                staffsAndBuildPanel.HideView();
                SetButtonState(true);
            }
            else if (SATPanel.IsActive())
            {
                SATPanel.HideView();
                SetButtonState(true);
            }
            else if (MIPanel.IsActive())
            {
                MIPanel.HideView();
                SetButtonState(true);
            }
            else if (coomperationPanel.IsActive())
            {
                coomperationPanel.HideView();
                SetButtonState(true);
            }
        });
        /*发布广告*/
        btnAdvert.onClick_AddListener(() =>
        {
            // market is set only in InitMakeAndSell, so it is null or stale before the first
            // InitIndustry.
            managestaff.ShowMakeStaff(market);
        });
        /*更改销售价格*/
        btnChangeSell.onClick_AddListener(() =>
        {
            changePanel.ShowView(market, true);
        });

        /*生产与销售*/
        btnMAS.onClick.AddListener(() =>
        {
            // Builds the make-and-sell content first, then SetButtonState(false) only hides the
            // menu, because it returns early for false.
            InitMakeAndSell();
            play.unLockManage.SetShowFirstTips("11", () =>
            {
                GetObject<Guide>().ShowGuide(batchBuy.GetComponent<RectTransform>());
            });

            SetButtonState(false);
            labtitle2.text = "生产与销售";
        });
        /*员工分店管理*/
        btnSM.onClick.AddListener(() =>
        {
            // When section 3 is locked, the click does nothing; SetButtonState shows the lock mask
            // instead.
            if (play.unLockManage.GetUnLockState("3"))
            {
                staffsAndBuildPanel.ShowView(industry);
                play.unLockManage.SetShowFirstTips("12", null);
                SetButtonState(false);
                labtitle2.text = "分店管理";
            }

        });
        /*科技研发*/
        btnCSAT.onClick.AddListener(() =>
        {
            SATPanel.InitShowScienceInfo(industry.typeid, false);
            play.unLockManage.SetShowFirstTips("13", null);
            SetButtonState(false);
            labtitle2.text = "科技研究";
        });
        /*管理层*/
        btnManager.onClick.AddListener(() =>
        {
            if (play.unLockManage.GetUnLockState("5"))
            {
                MIPanel.ShowView(industry);
                play.unLockManage.SetShowFirstTips("14", null);
                SetButtonState(false);
                labtitle2.text = "职业经理";
            }
        });
        /*合作关系*/
        btnCooper.onClick.AddListener(() =>
        {
            if (play.unLockManage.GetUnLockState("2"))
            {
                coomperationPanel.ShowView(industry);
                play.unLockManage.SetShowFirstTips("15", null);
                SetButtonState(false);
                labtitle2.text = "商务合作";
            }
        });
        AddObject(this);

        /*原料*/
        material = new string[] { };
        rawList = new List<string>();

        /*购买界面*/
        buyRawPanel = transform.Find("BuyRawPanel").GetComponent<BuyRawPanel>();
        buyRawPanel.Init();
        buyRawPanel.RefreshIndustryInfo = RefreshProductline;
        managestaff = transform.Find("ManageStaffPanel").GetComponent<ManageStaffPanel>();
        managestaff.Init();
        /*参数*/
        itemdata = new MellaZo.XmlData("Item");
        // The template row found under Staffs/Content is what staffsItem clones for each product
        // line.
        staffsItem = new ItemManage<IndustryStaffsItem>(content.Find("Staffs/Content/item").GetComponent<IndustryStaffsItem>());
        labtitle2.text = string.Empty;
    }

    /*物品销售参数*/
    private void RefreshSellShow(Market temp)
    {
        // Skipped until InitMakeAndSell finds a Market entry in the company.
        if (temp == null)
        {
            return;
        }
        // Shows staff count and daily output rounded by F0. For example, 12 staff making 37.6
        // gives "12人\n38/天".
        labSellInfo.text = temp.GetData().Staffs.Num + "人\n" + temp.GetStaffsMakeNum().ToString("F0") + "/天";
        // Product name from the Item table, with the current stock from the player's packet.
        labSellNum.text = itemdata[temp.GetData().Proudctid]["name"] + "[库存:" + GetObject<PlayerInfo>().packet.getNum(temp.GetData().Proudctid) + "]";
        labSellNum.text += "\n销售价格:" + play.GetItemSellPrice(temp.GetData().Proudctid, industry.typeid).ToString("F0");
        imgSellIcon.sprite = GameCenter.Single.LoadItemIcon(itemdata[temp.GetData().Proudctid]["icon"]);
    }

    private void ClearRawList()
    {
        // Only hides rows, so the same objects can be reused by RefreshShowBuyRaw.
        for (int i = 0; i < rawItems.Count; i++)
        {
            rawItems[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Product count seen by the last RefreshRawList; RefreshShowBuyRaw compares it to detect newly
    /// available products.
    /// </summary>
    private int CanProductNum = 0;/*记录有多少种产品供给*/

    public void InitIndustry(Company industry)
    {
        // PlayerInfo is fetched only on the first call, and the first-time guide is scheduled at
        // that moment.
        ShowView();
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
            play.unLockManage.SetShowFirstTips("11", () =>
            {
                StartCoroutine(StartShowGuide());
            });
        }
        CanProductNum = 0;
        rawList.Clear();
        staffsItem.HideAll();
        // The company's material field is split on ';' into the ids that JudgeCanBuy accepts.
        MellaZo.XmlData com = new MellaZo.XmlData("Company");
        material = com[industry.typeid]["material"].Split(';');
        // Assigned before RefreshComponyInfo and InitMakeAndSell, which both read this.industry.
        this.industry = industry;
        this.RefreshComponyInfo();
        // Hidden here and shown again by InitMakeAndSell, which also sets isShow back to true.
        makeAndSellPanel.gameObject.SetActive(false);
        labName.text = industry.name;
        isShow = false;
        InitMakeAndSell();
        RefreshRawList();
        // Duration 0 sets the fold icon at once to exactly 1 or -1, which the fold handler's
        // equality checks require.
        if (industry.isRefeshRaw)
        {
            btnFold.transform.DOScaleY(1, 0.0f);
        }
        else
        {
            btnFold.transform.DOScaleY(-1, 0.0f);
        }
        StartCoroutine(AutoLayOut());
    }
    IEnumerator StartShowGuide()
    {
        // Waits one frame before showing the guide on the batch-buy button; it is shown only while
        // the guide step is below 4.
        yield return 0;
        if (play.unLockManage.GetGuideStep() < 4)
        {
            GetObject<Guide>().ShowGuide(batchBuy.GetComponent<RectTransform>());
        }
    }

    public void SetButtonState(bool isAcitve)
    {
        BtnPanel.SetActive(isAcitve);
        // Passing false only hides the menu. Passing true refreshes every lock mask and hides all
        // sections.
        if (isAcitve == false)
        {
            return;
        }
        // Make-and-sell and science are never masked. The other three show the open-time text
        // while locked and are unmasked once unlocked.
        btnMAS.transform.Find("mask").gameObject.SetActive(false);
        if (!play.unLockManage.GetUnLockState("3",false))
        {
            SetButtonShow(btnSM.transform, play.unLockManage.GetOpenPlayTime("3"));
        }
        else
        {
            btnSM.transform.Find("mask").gameObject.SetActive(false);
        }
        btnCSAT.transform.Find("mask").gameObject.SetActive(false);

        if (!play.unLockManage.GetUnLockState("5",false))
        {
            SetButtonShow(btnManager.transform, play.unLockManage.GetOpenPlayTime("5"));
        }
        else
        {
            btnManager.transform.Find("mask").gameObject.SetActive(false);
        }
        if (!play.unLockManage.GetUnLockState("2",false))
        {
            SetButtonShow(btnCooper.transform, play.unLockManage.GetOpenPlayTime("2"));
        }
        else
        {
            btnCooper.transform.Find("mask").gameObject.SetActive(false);
        }

        // Every section view is closed, so returning to the menu leaves nothing open underneath.
        // isShow is also cleared, which stops the per-frame line refresh.
        staffsAndBuildPanel.HideView();
        SATPanel.HideView();
        buildPanel.HideView();
        managerPanel.HideView();

        MIPanel.HideView();
        coomperationPanel.HideView();
        makeAndSellPanel.gameObject.SetActive(false);
        managestaff.HideView();
        buyRawPanel.HideView();
        isShow = false;
        labtitle2.text = string.Empty;
    }

    /// <summary>
    /// Expects a child named "mask" whose first child carries a Text component.
    /// </summary>
    public void SetButtonShow(Transform tran, string con)
    {
        tran.Find("mask").gameObject.SetActive(true);
        tran.Find("mask").GetChild(0).GetComponent<Text>().text = con;
    }

    public void InitMakeAndSell()
    {
        int count = 0;
        staffsItem.HideAll();
        MIPanel.ShowView(industry);
        coomperationItem.ShowView(industry);
        buildInfo.ShowView(industry);
        SATPanel.InitShowScienceInfo(industry.typeid, false);
        isShow = true;

        // Walks the company's entries. Each ProductLine gets a pooled row wired to the change and
        // staff panels. If several Market entries exist, the last one is kept.
        for (int t = 0; t < industry.industry.Count; t++)
        {
            if (industry.industry[t] is Market)
            {
                market = (Market)(industry.industry[t]);
            }
            else if (industry.industry[t] is ProductLine)
            {
                var item = staffsItem.Instantiate();
                item.InitView(industry.industry[t]);
                item.ChangProduct = changePanel.ShowView;
                item.ShowMakeStaff =
                    managestaff.ShowMakeStaff;
                count++;
            }
        }
        // The add-line button stays visible while fewer than three lines exist. For example, 2
        // lines show it and 3 hide it.
        btnLineAdd.gameObject.SetActive(count < 3);

        makeAndSellPanel.gameObject.SetActive(true);
        // Called with the default argument, so a layout pass is started after the content is
        // built.
        this.RefreshProductline();
    }

    /// <summary>
    /// Passing isLayOut=false skips the layout pass. The ChangeValuePanel is refreshed whether or
    /// not it is showing.
    /// </summary>
    public void RefreshLabel(bool isLayOut = true)
    {
        this.RefreshProductline(isLayOut);
        if (buyRawPanel.IsActive())
        {
            buyRawPanel.RefreshView();
        }
        GetObject<ChangeValuePanel>().RefreshView();
    }

    /*刷新管理员*/
    public void RefreshManager()
    {
        if (industry.manager.Id != string.Empty)
        {
            SaveDataPacket.ManagerData manager = play.managers.GetManager(industry.manager.Id);
            if (manager == null)
            {
                return;
            }
        }
    }

    /*添加市场*/
    Market market;
    /*公司信息刷新*/
    public void RefreshComponyInfo()
    {
        labComName.text = industry.name;
        // Money is formatted by ToUnitString. The branch line shows built count against the
        // company maximum.
        labInfo.text = "流动资产:" + MellaZo.ToolExent.ToUnitString(industry.money);
        labInfo.text += "\n分店数量:" +
            play.buildManage.GetComBuildNum(industry.typeid) + "/" + industry.GetBuildMaxNum();
        // Total staff against capacity, with the company's idle staff count in brackets.
        labStaffInfo.text = "员工数量:" + industry.GetAllStaff() + "/" + industry.GetCanStaffs() + "(空闲: " + industry.staffs.Num + "人)";
        labStaffInfo.text += "\n员工开支:" + MellaZo.ToolExent.ToUnitString(industry.GetAllWage() + industry.manager.Likeid) + "/日";
    }

    private void RefreshShowBuyRaw()
    {
        // When the product count changed since the last scan, rawList is extended and relaid out.
        // This runs before the fold check, so the list stays current even while folded.
        if (CanProductNum != this.play.SatManage.products[industry.typeid].Count)
        {
            RefreshRawList();
            StartCoroutine(AutoLayOut());
        }

        if (!industry.isRefeshRaw)
        {
            return;
        }
        // All rows are hidden first, so hidden pooled rows are reused in order before any clone is
        // made. For example, 3 pooled rows and 5 raw ids reuse 3 rows and clone 2.
        ClearRawList();
        for (int t = 0; t < rawList.Count; t++)
        {
            RawItem raw = GetDisableItem();
            if (raw != null)
            {
                raw.InitMakeNeed(rawList[t], industry);
                raw.ShowView();
                continue;
            }
            raw = Instantiate(prefabRawItem.gameObject).GetComponent<RawItem>();
            raw.Init();
            // The false argument keeps the clone's local position, rotation and scale as authored
            // under the same parent as the template.
            raw.transform.SetParent(prefabRawItem.transform.parent, false);
            raw.InitMakeNeed(rawList[t], industry);
            raw.ShowView();
            rawItems.Add(raw);
        }
    }

    /*刷新生产线*/
    private void RefreshProductline(bool LayOut = true)
    {
        // Refreshes sell info, raw rows, line rows and an open change panel. Update passes
        // LayOut=false so it does not start a layout pass every frame.
        RefreshSellShow(market);
        RefreshShowBuyRaw();
        RefreshMake();
        if (changePanel.IsActive())
        {
            changePanel.RefreshView();
        }
        if (LayOut)
        {
            StartCoroutine(AutoLayOut());
        }
    }

    private void RefreshMake()
    {
        for (int i = 0; i < staffsItem.itemList.Count; i++)
        {
            // Rows are not refreshed while AutoLayOut is toggling their container.
            if (isLayOutOver && staffsItem.itemList[i].IsActive())
            {
                staffsItem.itemList[i].RefreshView();
            }

        }
    }

    private new void Update()
    {
        // Company figures update every frame. The rest runs only while make-and-sell content is
        // showing.
        RefreshComponyInfo();
        if (!isShow)
        {
            return;
        }
        RefreshProductline(false);
        if (monyChangePanel != null && monyChangePanel.IsActive())
        {
            monyChangePanel.RefreshView();
        }

    }

    /*刷新购买原料*/

    private void RefreshRawList()
    {
        // Scans every product the science manager lists for this company type. Each makeneed entry
        // is split on ';' and the part before '|' is the item id; for example, "a|3" yields "a".
        // Items whose buyprice is "-1" are skipped, and ids already listed are not added again.
        CanProductNum = this.play.SatManage.products[industry.typeid].Count;

        for (int i = 0; i < this.play.SatManage.products[industry.typeid].Count; i++)
        {
            string[] temp_needs = itemdata[this.play.SatManage.products[industry.typeid][i]]["makeneed"].Split(';');
            for (int j = 0; j < temp_needs.Length; j++)
            {
                string key = temp_needs[j].Split('|')[0];
                if (itemdata[key]["buyprice"] == "-1")
                {
                    continue;
                }
                if (!rawList.Contains(key))
                {
                    rawList.Add(key);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first hidden pooled row, or null when every row is in use.
    /// </summary>
    private RawItem GetDisableItem()
    {
        for (int i = 0; i < rawItems.Count; i++)
        {
            if (rawItems[i].IsActive() == false)
            {
                return rawItems[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Deactivates the containers, then re-enables make-and-sell, raw rows, line rows and science
    /// one per frame (yield return 0 waits a frame). A second call while a pass is running does
    /// nothing.
    /// </summary>
    private IEnumerator AutoLayOut()
    {
        if (isLayOutOver)
        {
            isLayOutOver = false;
            prefabRawItem.transform.parent.gameObject.SetActive(false);
            makeAndSellPanel.gameObject.SetActive(false);
            staffsItem.prefabItem.transform.parent.gameObject.SetActive(false);
            SATPanel.gameObject.SetActive(false);
            yield return 0;
            makeAndSellPanel.gameObject.SetActive(true);
            yield return 0;
            prefabRawItem.transform.parent.gameObject.SetActive(true);
            yield return 0;
            staffsItem.prefabItem.transform.parent.gameObject.SetActive(true);
            yield return 0;
            SATPanel.gameObject.SetActive(true);
            isLayOutOver = true;
        }
    }

    MellaZo.XmlData itemdata;
    string[] material;
    /// <summary>
    /// Linear search of the parsed material ids; it returns false while material is still the empty
    /// array set in Init.
    /// </summary>
    bool JudgeCanBuy(string id)
    {
        for (int i = 0; i < material.Length; i++)
        {
            if (material[i] == id)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Make-and-sell content is refreshed without relayout. After that, either the menu masks are
    /// rebuilt or only the first active section in this order is refreshed.
    /// </summary>
    public override void RefreshView()
    {
        base.RefreshView();
        if (makeAndSellPanel.gameObject.activeSelf)
        {
            RefreshLabel(false);
            MIPanel.ShowView(industry);
            SATPanel.RefreshView(false);
            coomperationItem.ShowView(industry);
            buildInfo.ShowView(industry);
        }
        if (BtnPanel.gameObject.activeSelf)
        {
            SetButtonState(true);
        }
        else if (buildPanel.IsActive())
        {
            buildPanel.InitBuyBuild(industry.typeid, false);
        }
        else if (staffsAndBuildPanel.IsActive())
        {
            staffsAndBuildPanel.ShowView(industry);
        }
        else if (CompeletSATPanel.IsActive())
        {
            CompeletSATPanel.RefreshView(true);
        }
        else if (MIPanel.IsActive())
        {
            MIPanel.ShowView(industry);
        }
        else if (coomperationPanel.IsActive())
        {
            coomperationPanel.ShowView(industry);
        }

    }
    private void OnDisable()
    {
        // Unity stops a behaviour's coroutines when its object is deactivated, so an interrupted
        // AutoLayOut would leave isLayOutOver false; it is reset here.
        isShow = false;
        isLayOutOver = true;
    }
    /// <summary>
    /// Gates the per-frame line refresh in Update. InitMakeAndSell sets it; SetButtonState(true),
    /// InitIndustry and OnDisable clear it.
    /// </summary>
    bool isShow = false;
    /*跳转合作商*/
    public void ShowIsCoomperationPanel()
    {
        coomperationPanel.ShowView(industry);
    }

    public void ShowBuildCenter()
    {
        GetObject<IndustryInfo>().buildPanel.InitBuyBuild(industry.typeid, true);
        play.unLockManage.SetShowFirstTips("17", null);
    }

    public void ShowMyBuild()
    {
        staffsAndBuildPanel.ShowView(industry);
    }

    /*科技界面*/
    public void ShowSATBCompelet()
    {
        CompeletSATPanel.InitShowPopup(industry.typeid);
    }
}
