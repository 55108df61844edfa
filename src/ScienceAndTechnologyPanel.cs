/*
 * Popup that first shows one button for each company in the Company config whose id matches the
 * typeid of any of the player's product lines. Clicking a button fills the shared SATKindItem with
 * that company's tech entries. Company buttons are pooled clones of a template Item under
 * KindListView and are reused by hiding them all and then reactivating inactive ones. The Back
 * button returns from the tech view to the company list and turns the home frame buttons back on.
 * selectKindid remembers the last chosen company, so RefreshView can redraw it with a different
 * completed filter. InitShowPopup opens the panel directly on one company.
 */
using DG.Tweening;
using System.Collections.Generic;
using MellaZo;
using UnityEngine;
using UnityEngine.UI;

public class ScienceAndTechnologyPanel : PopupUIbase
{
    private Transform ScrollContent;//content
    public SATKindItem sATKind;
    public GameObject scienceinfo;
    private GameObject kindListPanel;
    public Text labTitle;

    private ButtonExtend btnBack;
    private XmlData config;

    private Text labtitle;

    public ButtonExtend btnShowCompelet;

    private Transform kindItem;
    private List<Transform> buttonList;
    private string selectKindid;
    private PlayerInfo play;
    public override void Init()
    {
        base.Init();
        buttonList = new List<Transform>();
        #region config
        config = new XmlData("Company");
        #endregion
        ScrollContent = transform.Find("ScienceInfo/Scroll View").Find("Viewport/Content");//content
        kindListPanel = transform.Find("KindListView").gameObject;
        sATKind.Init();
        scienceinfo.gameObject.SetActive(false);
        // When a show-completed button is assigned, it calls IndustryInfo.ShowSATBCompelet. When
        // none is assigned, clicking the mask hides the panel instead.
        if (btnShowCompelet != null)
            btnShowCompelet.onClick_AddListener(() => { GetObject<IndustryInfo>().ShowSATBCompelet(); });
        else
            OnClickMaskCallback(() =>
            {
                HideView();
            });
        btnBack = transform.Find("Bottom/Back").GetComponent<ButtonExtend>();
        labtitle = btnBack.transform.parent.Find("Text").GetComponent<Text>();
        kindItem = transform.Find("KindListView/Viewport").Find("Content/Item");
        btnBack.onClick_AddListener(() =>
        {
            scienceinfo.SetActive(false);
            kindListPanel.SetActive(true);
            GameCenter.Single.homeFrame.SetButton(true);
            btnBack.transform.parent.gameObject.SetActive(false);
        });
        // The bottom bar holding Back and the title starts hidden. A company button click shows
        // it.
        btnBack.transform.parent.gameObject.SetActive(false);
    }

    public override void ShowView()
    {
        // PlayerInfo is fetched lazily, here and in InitKind, because either one can be the first
        // to need it.
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        base.ShowView();
        scienceinfo.SetActive(false);
        kindListPanel.SetActive(true);
        play.unLockManage.SetShowFirstTips("13", null);
        InitItem();
    }
    public void RefreshView(bool isShowCompelet)
    {
        InitShowScienceInfo(selectKindid, isShowCompelet);
    }

    public void HideAll()
    {
        for (int i = 0; i < buttonList.Count; i++)
            buttonList[i].gameObject.SetActive(false);
    }
    public Transform GetDisableItem()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (!buttonList[i].gameObject.activeSelf)
                return buttonList[i];
        }
        return null;
    }
    public void InitItem()
    {
        // Copies the config rows into an array so each click listener can look up its row by
        // index.
        Dictionary<string, string>[] com = new Dictionary<string, string>[config.data.Count];
        config.data.Values.CopyTo(com, 0);
        HideAll();
        for (int i = 0; i < com.Length; i++)
        {
            string id = com[i]["id"];
            if (!isOpen(id))
                continue;
            Transform it = GetDisableItem();
            if (it == null)
            {
                it = Instantiate(kindItem.gameObject).transform;
                buttonList.Add(it);
                it.SetParent(kindItem.parent, false);
                it.localScale = Vector3.one;
            }
            it.Find("Name").GetComponent<Text>().text = com[i]["name"] + "公司";
            it.Find("Image").GetComponent<Image>().sprite = GameCenter.Single.LoadComIcon(com[i]["id"]);
            it.gameObject.SetActive(true);
            // Copying i into index gives each lambda its own row. Capturing the loop variable i
            // directly would leave every lambda reading the value i has after the loop ends.
            int index = i;
            it.GetComponent<ButtonExtend>().onClick_AddListener(() =>
            {
                selectKindid = com[index]["id"];
                labtitle.text = com[index]["name"] + "公司";
                InitKind(com[index]["id"]);
                btnBack.transform.parent.gameObject.SetActive(true);
            });
        }
    }

    /// <summary>
    /// Linear scan of the player's product lines. A company with no line of its type gets no
    /// button.
    /// </summary>
    public bool isOpen(string id)
    {
        PlayerInfo play = GetObject<PlayerInfo>();
        for (int i = 0; i < play.myPLine.productLine.Count; i++)
        {

            if (play.myPLine.productLine[i].typeid == id)
            {
                return true;
            }
        }
        return false;
    }

    public void InitKind(string kindid)
    {
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        play.unLockManage.SetShowFirstTips("13", null);
        // A null id leaves the views unchanged, but the first-time tip "13" has already been
        // requested.
        if (kindid == null) return;
        sATKind.InitShow(kindid, true);
        scienceinfo.SetActive(false);
        kindListPanel.SetActive(false);
    }
    /// <summary>
    /// Returns the result of SATKindItem.InitShow, which is true only when some entry's AddInstance
    /// returned true. scienceinfo is visible only when isShowCompelet is true, and the home frame
    /// buttons are turned off until Back is pressed.
    /// </summary>
    public bool InitShowScienceInfo(string kindid, bool isShowCompelet)
    {
        if (kindid == null) return false;
        selectKindid = kindid;
        scienceinfo.SetActive(isShowCompelet);
        kindListPanel.SetActive(false);
        GameCenter.Single.homeFrame.SetButton(false);
        return sATKind.InitShow(kindid, isShowCompelet);
    }

    /// <summary>
    /// Opens the panel on one company with completed entries shown. If no entry qualifies, a hint
    /// dialog appears and the panel itself is not shown.
    /// </summary>
    public void InitShowPopup(string kindid)
    {
        if (!InitShowScienceInfo(kindid, true))
        {
            GetObject<HintPanel>().ShowHint("提示", "暂无满级科学研究",
                new string[] { "确定" }, new UnityEngine.Events.UnityAction[] {
                () => { GetObject<HintPanel>().HideView(); } });
        }
        else
            base.ShowView();
    }
}
