/*
 * Runs a game session as a persistent singleton. StartGame, or loadSave after building the player
 * from save text, loads the main UI panels, sets the day length from the DefaultValue config and
 * schedules two loops on a Tick. OnDayAccout advances nowTick and rolls the day when it reaches
 * AdayTime, while OnLogicAction advances frameTick, updates the day progress bar and runs the
 * production lines. StopGame and PlayGame share a counter so the tick resumes only once stops are
 * matched, and OverGame cancels the loops and reloads the Init scene.
 */
using System.Collections.Generic;
using UnityEngine;
using MellaZo;

public class GameCenter : BaseGmManage {
    public GameObject loading;
    /// <summary>
    /// Set in Awake; other code reaches the session through this static reference.
    /// </summary>
    public static GameCenter Single;
    Tick gameTick;//游戏中流动的tick
    /// <summary>
    /// Handles returned by InvokeLoop, kept so OverGame can cancel the day and logic loops.
    /// </summary>
    private TimeAction OnDayAction;
    private TimeAction logicFrame;
    /// <summary>
    /// Created by InitPlayerInfo for a new game or by loadSave from save text; StartGame reads it
    /// throughout, so it must be set before the rest of StartGame runs.
    /// </summary>
    PlayerInfo player;

    #region 获取对象
    public CommpanyList commpanyList;
    public HomeFrame homeFrame;
    public IndustryInfo industryInfo;//投资面板
    public InvestPanel investPanel;
    public BarPanel barPanel;//酒吧面板
    public HospitalPanel hospital;//医院面板

    public AchievePanel achievePanel;//成就面板
    #endregion

    #region 非常用获取对象
    MessagePanel messagepanel;//消息面板
    StartAnimationPanel paperPanel;//开机简报面板
    #endregion

    /// <summary>
    /// Loads the popup prefab on first access and reuses it afterwards.
    /// </summary>
    public StartAnimationPanel newPaperPanel
    {
        get
        {
            if (paperPanel == null)
            {
                paperPanel = LoadResource.LoadResourceByPath<StartAnimationPanel>("Prefab/UI/Popup",gameObject);
            }
            return paperPanel;
        }
    }

    public MessagePanel messagePanel
    {
        get
        {
            if (messagepanel == null)
            {
                messagepanel = LoadResource.LoadResourceByPath<MessagePanel>("Prefab/UI/Popup", gameObject);
            }
            return messagepanel;
        }

        set
        {
            messagepanel = value;
        }
    }

    /// <summary>
    /// Logic frames per day-tick; StartGame schedules OnLogicAction with interval 1000 / Frame,
    /// which is 33 for 30 because of integer division.
    /// </summary>
    public int Frame = 30;//逻辑更新频率s

    #region 游戏时间
    [SerializeField]
    private int adayTime;//真实一天
    public int AdayTime//一天多少帧
    {
        get
        {
            return adayTime;
        }

        // Setting the day length also recomputes timeRate, the share of a day one logic frame is
        // worth. Example: AdayTime 60 and Frame 30 give 1/60/30 = 1/1800.
        set
        {
            adayTime = value;
            timeRate = 1f / AdayTime / Frame;
        }
    }
    public int nowTick;//一天的第几个逻辑帧
    private float timeRate;//logic频率
    private float leaveTime;//切走屏幕的是

    private bool isStoplock;
    /// <summary>
    /// Counts StopGame calls not yet matched by PlayGame; the tick plays again only when this
    /// returns to zero.
    /// </summary>
    private int stopNum;
    /// <summary>
    /// Logic frames since the last day-tick; OnDayAccout subtracts Frame from it and GOToNextDay
    /// resets it.
    /// </summary>
    public int frameTick;//记录这个是第几个逻辑帧
    #endregion

    private void Awake()
    {
        Single = this;
        // Survives scene loads; OverGame destroys it explicitly before loading the Init scene.
        DontDestroyOnLoad(gameObject);
        ButtonExtend.gnaeralAc = Resources.Load<AudioClip>("audio/Click");
        PopupUIbase.popMusic = Resources.Load<AudioClip>("audio/Pop");
        // Turns off all Unity logging, including the Debug.LogError calls in this class.
        Debug.unityLogger.logEnabled = false;
        this.gameObject.AddComponent<AndroidSDK>();
        AndroidSDK.GetSinagle().initSDK();
    }

    private void OnDestroy()
    {
        ObjectManage.GM.Destroy();
        if (gameTick != null)
        {
            gameTick.Destroy();
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Resumes on focus only if a tick and player exist and the hospital's hosHp is above
            // 1; otherwise the game stays stopped.
            if (gameTick != null && player != null && player.hospital.hosHp>1)
            {
                PlayGame();
            }
        }
        else
        {
            if (gameTick != null)
            {
                leaveTime = Time.time;
                // Each focus loss adds one stop that the matching focus gain removes.
                StopGame();
            }
        }
    }

    public void StopGame()
    {
        if (gameTick != null)
        {
            stopNum++;
            gameTick.Stop();
        }
    }

    public void PlayGame()
    {
        if (gameTick != null)
        {
            // Example: after two StopGame calls the first PlayGame leaves stopNum at 1 and the
            // tick stays stopped; the second brings it to 0 and plays it.
            stopNum--;
            if (stopNum == 0)
            {
                gameTick.Play();
            }
            
        }
    }

    public void ShowStart()
    {
        StartScene go = LoadResource.LoadResourceByPath<StartScene>("Prefab/UI", gameObject);
        go.gameObject.SetActive(true);
    }

    public void StartGame( bool haveSave= false)
    {
        // The day length comes from the "real_time" entry of the DefaultValue config.
        AdayTime = MyConvert.StringToInt( new XmlData("DefaultValue")["real_time"]["value"]);
        gameTick = new Tick(1f, 10);
        // Panels are created anew on each StartGame; the industry, invest, bar and hospital panels
        // start hidden.
        homeFrame = LoadResource.LoadResourceByPath<HomeFrame>("Prefab/UI", gameObject);
        homeFrame.ShowView();
        commpanyList = LoadResource.LoadResourceByPath<CommpanyList>("Prefab/UI", gameObject);
        achievePanel = LoadResource.LoadResourceByPath<AchievePanel>("Prefab/UI", gameObject);
        industryInfo = LoadResource.LoadResourceByPath<IndustryInfo>("Prefab/UI", gameObject);
        industryInfo.HideView();
        investPanel = LoadResource.LoadResourceByPath<InvestPanel>("Prefab/UI", gameObject);
        investPanel.HideView();
        barPanel = LoadResource.LoadResourceByPath<BarPanel>("Prefab/UI", gameObject);
        barPanel.HideView();
        hospital = LoadResource.LoadResourceByPath<HospitalPanel>("Prefab/UI", gameObject);
        hospital.HideView();
        LoadResource.LoadResourceByPath<ChangeValuePanel>("Prefab/UI/Popup", gameObject);
        timeRate = 1f / AdayTime / Frame;
        homeFrame.InitButtons(0);//初始化按钮
        // With a save, player was already built by loadSave; otherwise a fresh player is created
        // here.
        if (!haveSave)
        {
            InitPlayerInfo();
        }


        // Speed4 takes priority over Speed2: with both on, the day runs at 4x.
        if (player.setting.Speed2 == 1 && player.setting.Speed4 != 1)
        {
            ChangADaySpeed(2f);
        }
        else if (player.setting.Speed4 == 1)
        {
            ChangADaySpeed(4f);
        }

        homeFrame.SetYearMonthDay(player.GameTime());//设置显示日期
        homeFrame.SetFixedMoney(player.fixedMoney);
        homeFrame.SetFlowMoney(player.flowMoney);
        homeFrame.AddDeglet();
        commpanyList.ShowView();//显示公司界面
        gameTick.Play();//开始帧计时器
        // fixedMoney is displayed first and then zeroed for the running game.
        player.fixedMoney = 0;
        // For new games only, the first tip and the guide are scheduled after a delay of 10 on the
        // default tick.
        if (!haveSave)
        {
            TickManage.DeaultTick.Invoke(delegate (object o) {
                player.unLockManage.SetShowFirstTips("1", delegate
                {
                    GetObject<Guide>().ShowGuide(commpanyList.GetFirstItmeButton());
                });
            },10);
        }

        if (player.unLockManage.GetGuideStep() >= 4)
        {
            GetObject<HttpManage>().SendLogin();
        }
        RefeshCharmShow();
        GetObject<AchievesManage>().setPlayInfo(player);
       

        // Both loops are scheduled last, after the player and panels exist, since their callbacks
        // use them.
        OnDayAction = gameTick.InvokeLoop(OnDayAccout, 1000, 1000);
        logicFrame = gameTick.InvokeLoop(OnLogicAction,0, 1000 / Frame);
    }

    public void loadSave(string str)
    {
        // If building the player or starting fails, the user is offered a restore from
        // SaveFile.bank in the save path; declining, or a restore that fails, ends the game
        // through OverGame.
        try
        {
            player = new PlayerInfo(str);
            StartGame(true);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            GetObject<HintPanel>().ShowHint("系统提示", "上次保存数据异常尝试还原", new string[] { "确定", "取消" }, new UnityEngine.Events.UnityAction[] {()=> {
                GetObject<HintPanel>().HideView();
                try
                {
                    if (RWLocalFile.IsHaveFile(GlobalData.SavePath()+"/SaveFile.bank"))
                    {                      
                        System.IO.Stream myfilestream = RWLocalFile.ReadFile(GlobalData.SavePath() + "/SaveFile.bank");
                        System.IO.StreamReader mysr = new System.IO.StreamReader(myfilestream, System.Text.Encoding.UTF8);
                        // Only the first line of the backup file is used as save text.
                        str = mysr.ReadLine();
                        myfilestream.Close();
                        mysr.Close();
                        player = new PlayerInfo(str);
                        StartGame(true);
                    }
                    else
                    {
                        throw new System.Exception("cant find bank save");
                    }                   
                }
                catch (System.Exception e1)
                {
                    Debug.Log(e1.Data);
                    GetObject<HintPanel>().ShowHint("系统提示", "还原失败", new string[] { "确定"}, new UnityEngine.Events.UnityAction[] { () => {
                        GetObject<HintPanel>().HideView();
                        OverGame();
                    } });
                }
            },()=> {
                GetObject<HintPanel>().HideView();
                OverGame();
            } });
        }
    }

    public void OnDayAccout(object o )//每天被调用
    {
        // nowTick, frameTick and the day roll-over are changed under this lock.
        lock (this)
        {
            nowTick++;
            frameTick -= Frame;
            // Runs a generation-0 collection once per day, at the midpoint tick.
            if (nowTick == adayTime / 2)
            {
                System.GC.Collect(0, System.GCCollectionMode.Optimized);
            }
            // Example: with AdayTime 60, the 60th call rolls the day and resets both counters.
            if (nowTick >= AdayTime)
            {
                GOToNextDay();
            }
        }
    }

    public void GOToNextDay()
    {
        frameTick = 0;
        nowTick = 0;
        // Day accounting runs on the player before the date display and the open panels refresh.
        player.AccountOnDay();
        homeFrame.SetDayChange(player.GameTime());
        RefeshView();
    }

    public void RefeshView()
    {
        if (industryInfo.IsActive())
        {
            industryInfo.RefreshView();
        }
        if (investPanel.IsActive())
        {
            investPanel.RefreshView();
        }
        if (hospital.IsActive())
        {
            hospital.RefreshView();
        }
        // Reading messagePanel goes through its getter, which loads the popup prefab if it is not
        // loaded yet.
        if (messagePanel != null && messagePanel.IsActive())
        {
            messagePanel.RefreshView();
        }
        if (barPanel.IsActive())
        {
            barPanel.RefreshView();
        }
        if (achievePanel.IsActive())
        {
            achievePanel.ShowView();
        }
    }

    public void OnLogicAction(object obj)
    {
        frameTick++;
        // Fill is progress through the day: frames since the last day-tick times timeRate, plus
        // finished ticks over the day length. Example: AdayTime 60, Frame 30, nowTick 30 and
        // frameTick 15 give 15/1800 + 30/60 ≈ 0.508.
        homeFrame.SetImageFillAmount(frameTick * timeRate + (float)nowTick / (float)adayTime);

        for (int i = 0; i < player.myPLine.productLine.Count; i++)
        {
            // Each line receives timeRate per logic frame, the fraction of a day that one frame
            // represents.
            player.myPLine.productLine[i].OnFarem(timeRate);
        }
    }

    private void InitPlayerInfo()
    {
        player = new PlayerInfo(Unit.StartTime);
        XmlData DefaultValueData = new XmlData("DefaultValue");
        player.GetMoney(MyConvert.StringToInt(DefaultValueData["start_money"]["value"]));

        Company com = new Company(player, "1");
        player.myPLine.AddIndustry(com);
        player.fixedMoney = 0;

        // Clears every stored preference, so a new game starts with none left from the previous
        // one.
        PlayerPrefs.DeleteAll();
        GetObject<AchievesManage>().StartNewGame();
    }

    public void ShowTalentPanel()
    {
        HideAllPanel();
        ShowPanel(4);
        homeFrame.InitButtons(4);
    }
    public void ShowBarPanel()
    {
        HideAllPanel();
        ShowPanel(3);
        homeFrame.InitButtons(3);
    }

    /// <summary>
    /// i is compared with HomeFrameButton values; a value matching none shows no panel but still
    /// calls SetButton(true).
    /// </summary>
    public void ShowPanel(int i)
    {
        if (i == (int)HomeFrameButton.home)
        {
            commpanyList.ShowView();
        }
        else if (i == (int)HomeFrameButton.HosptialPanel)
        {
            hospital.InitShowView();
        }
        else if (i == (int)HomeFrameButton.achievement)
        {            
            achievePanel.ShowView();
        }
        else if (i == (int)HomeFrameButton.Bar)
        {
            barPanel.ShowView();
        }
        else if (i == (int)HomeFrameButton.Talent)
        {
            investPanel.ShowView();
        }
        homeFrame.SetButton(true);
    }

    public void HideAllPanel()
    {
        // Callers run HideAllPanel before ShowPanel: this turns the home frame buttons off, and
        // ShowPanel turns them back on.
        homeFrame.SetButton(false);
        commpanyList.HideView();
        investPanel.HideView();
        industryInfo.HideView();
        barPanel.HideView();
        hospital.HideView();
        achievePanel.HideView();
    }

    public void OverGame()
    {
        // Loops are cancelled only if StartGame scheduled them.
        if (OnDayAction!=null)
        {
            gameTick.ClearInvoke(OnDayAction);
        }
        if (logicFrame != null)
        {
            gameTick.ClearInvoke(logicFrame);
        }
        // Clears the registry and its objects, then this object, then loads the Init scene.
        ObjectManage.GM.Destroy();
        Destroy(gameObject);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Init");
    }

    public void RefeshCharmShow()
    {
        homeFrame.SetCharmValue((int) player.collect.GetALLCharm());
    }

    private bool isShowQuit;
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Ignores further Escape presses while the quit prompt is open; only its first button
            // clears the flag.
            if (isShowQuit)
            {
                return;
            }
            isShowQuit = true;
            GetObject<HintPanel>().ShowHint("系统","是否退出游戏",new string[] { "取消", "确定" }, new UnityEngine.Events.UnityAction[] {()=> {
                isShowQuit = false;
                GetObject<HintPanel>().HideView();
            },()=> {
                Application.Quit();
            } });
        }
    }

    public Dictionary<string, Sprite> icons;
    /// <summary>
    /// Every Load*Icon method shares this one cache, keyed by full resource path and told apart by
    /// prefix. A missing sprite loads as null and that null is cached, so later calls return null
    /// without trying again.
    /// </summary>
    public Sprite LoadItemIcon(string name)
    {
        name = "ItemIcon/item_"+name;
        if (icons==null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name ,Resources.Load<Sprite>(name));
        return icons[name];
    }
    public Sprite LoadTechIcon(string name)
    {
        name = "TechIcon/tech_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }
    public Sprite LoadComIcon(string name)
    {
        name = "ComIcon/com_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }

    public Sprite LoadHeadIcon(string name)
    {
        // Single-character names get a leading zero: "5" becomes "HeadIcon/man_05"; longer names
        // are used as they are.
        if (name.Length < 2)
        {
            name = "0" + name;
        }
        name = "HeadIcon/man_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }

    public Sprite LoadAchieveIcon(string name)
    {
        name = "AchieveIcon/achieve_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }

    public Sprite LoadCooperIocn(string name)
    {
        // Same padding rule as LoadHeadIcon: "7" becomes "CoomperationIcon/coop_07".
        if (name.Length < 2)
        {
            name = "0" + name;
        }
        name = "CoomperationIcon/coop_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }
    public Sprite LoadAuctionIcon(string name)
    {
        if (name.Length < 2)
        {
            name = "0" + name;
        }
        name = "AuctionIcon/auc_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }

    public Sprite LoadBuildIcon(string name)
    {
        if (name.Length < 2)
        {
            name = "0" + name;
        }
        name = "BuildIcon/im_f_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }
    public Sprite LoadMessageIcon(string name)
    {
        if (name.Length < 2)
        {
            name = "0" + name;
        }
        name = "Message/msg_" + name;
        if (icons == null)
        {
            icons = new Dictionary<string, Sprite>();
        }
        if (icons.ContainsKey(name))
        {
            return icons[name];
        }
        icons.Add(name, Resources.Load<Sprite>(name));
        return icons[name];
    }

    #region

    public void ChangADaySpeed(float i)
    {
        // Keeps the same fraction of the day across the change, and rebuilds the length from the
        // config value rather than the current one, so repeated calls do not compound. Example:
        // base 600 and i 2 give AdayTime 301; nowTick 150 of 600 (0.25) becomes 76.
        float lasttime = (float)nowTick / (float)AdayTime;
        AdayTime= (int)(MyConvert.StringToInt(new XmlData("DefaultValue")["real_time"]["value"]) * 1f / i)+1;
        nowTick = (int)(lasttime * AdayTime)+1;
    }

    #endregion
}
