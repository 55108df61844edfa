/*
 * Lists the player's companies as selectable rows in one popup that serves three purposes:
 * assigning a building to a company or to idle, raising a company's building cap by using up an
 * item, and picking a company that the OK button then applies. Each Show method hides the old
 * rows, walks play.myPLine.productLine and adds one row per distinct typeid, with the display name
 * read from the Company XML data. Row callbacks and btnOk reach game state through play, which is
 * fetched on the first Show call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MellaZo;

/// <summary>
/// 变更房产所属的界面
/// </summary>
public class BuildChangeSllot : PopupUIbase
{
    private ItemManage<BuildChangeSllotItem> item;
    private XmlData xmldata;
    private Text title;
    private ButtonExtend btnOk;
    private ButtonExtend btnCancel;
    private UnityAction OnHide;
    private PlayerInfo play;
    private List<string> com;


    /// <summary>
    /// Company chosen in the select view; btnOk passes it to ApplyRace. It is not cleared when the
    /// view opens again.
    /// </summary>
    private string nowSelect;
    /// <summary>
    /// Row currently highlighted in the select view, kept so the next pick can remove its
    /// highlight.
    /// </summary>
    private BuildChangeSllotItem nowItem;

    public override void Init()
    {
        base.Init();
        item = new ItemManage<BuildChangeSllotItem>(transform.Find("Scroll View/Viewport").Find("Content/item").GetComponent<BuildChangeSllotItem>());
        xmldata = new XmlData("Company");
        com = new List<string> ();
        uiType = type.popup;
        // Clicking the mask closes the popup the same way Cancel does.
        OnClickMaskCallback(() => { HideView(); });
        title = transform.Find("Text").GetComponent<Text>();
        btnOk = transform.Find("Ok").GetComponent<ButtonExtend>();
        btnCancel = transform.Find("Cancel").GetComponent<ButtonExtend>();
        btnCancel.onClick_AddListener(() =>
        {
            HideView();
        });

        btnOk.onClick_AddListener(() =>
        {
            play.robotManage.ApplyRace(nowSelect);
            HideView();
        });
    }

    public void ShowPanelView(SaveDataPacket.BuildData build)
    {
        ShowView();
   
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        item.HideAll();
        // com holds the typeids already given a row in this pass, so product lines that share a
        // typeid yield one row: lines of types A, B, A give rows A and B.
        com.Clear();
        for (int i = 0; i < play.myPLine.productLine.Count; i++)
        {
            string comid = play.myPLine.productLine[i].typeid;
            if (com.Contains(comid))
                continue;

            BuildChangeSllotItem temp = item.Instantiate();
            // The row starts highlighted when it is the building's current company; picking it
            // reassigns the building and closes the popup.
            temp.InitShow(build.Com == comid, xmldata[comid]["name"] + "公司" ,()=> {
                play.buildManage.SetBuildCom(build,comid );
                HideView();
            });
            com.Add(comid);
        }
        BuildChangeSllotItem temp1 = item.Instantiate();
        // A null or empty Com means the building is idle, so the trailing idle row is highlighted;
        // choosing it stores an empty company.
        temp1.InitShow(build.Com == string.Empty || build.Com == null, "闲置", () => {
            play.buildManage.SetBuildCom(build,string.Empty);
            HideView();
        });
        title.text = "为公司分配房产";
    }

    public void ShowPanelView()
    {
        ShowView();
      
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        item.HideAll();
        com.Clear();
        for (int i = 0; i < play.myPLine.productLine.Count; i++)
        {
            string comid = play.myPLine.productLine[i].typeid;
            if (com.Contains(comid))
                continue;

            BuildChangeSllotItem temp = item.Instantiate();
            temp.InitShow(false, xmldata[comid]["name"] + "公司", () => {
                // The cap only rises when UseItem reports that one item "100" was used; the popup
                // closes either way.
                if (play.collect.UseItem ("100", 1))
                        play.myPLine.GetComById(comid).AddMaxBuildNum();

                HideView();
            });
            com.Add(comid);
        }
        title.text = "增加公司房产上限";
    }

    public void ShowSelectComView()
    {
        // On first use Init also runs here, before any rows are built.
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
            Init();
        }

            ShowView();
     
        item.HideAll();
        com.Clear();

        for (int i = 0; i < play.myPLine.productLine.Count; i++)
        {
            string comid = play.myPLine.productLine[i].typeid;
            if (com.Contains(comid))
                continue;

            BuildChangeSllotItem temp = item.Instantiate();
            // Picking a row only records the choice and moves the highlight; nothing changes until
            // btnOk is pressed.
            temp.InitShow(false, xmldata[comid]["name"] + "公司", () => {
                nowSelect = comid;
                if (nowItem != null)
                {
                    nowItem.CancelSelect();
                }
                nowItem = temp;
                nowItem.OnSelect();
            });
            com.Add(comid);
        }
        title.text = "选择代表公司";
    }
}

public class BuildChangeSllotItem : BaseGmManage
{
    private GameObject bg;
    private Text labText;
    private ButtonExtend btnSelect;

    public override void Init()
    {
        base.Init();
        bg = transform.Find("bg").gameObject;
        labText = transform.Find("Text").GetComponent<Text>();
        btnSelect = transform.GetComponent<ButtonExtend>();
    }

    public void InitShow(bool isSelect,string text,UnityAction select)
    {
        if (isSelect)
        {
            OnSelect();
        }
        else
        {
            bg.SetActive(false);
            labText.color = ConfigColor.Black;
        }
        btnSelect.onClick_RemoveAllListener();
        btnSelect.onClick_AddListener(() => {
            select();
        });

        labText.text = text;
    }

    public void OnSelect()
    {
        bg.SetActive(true);
        labText.color = ConfigColor.white;
    }

    public void CancelSelect()
    {
        bg.SetActive(false);
        labText.color = ConfigColor.Black;
    }
}
