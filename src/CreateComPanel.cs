/*
 * Popup for founding a new company, with one selectable row per Company config entry, sorted by
 * minimum capital. Clicking a row stores its id in Nowselect and moves the highlight from the
 * previous row. Create checks, in order, that something is selected, that the player has no
 * company of that type, and that flow money covers minmoney. It then deducts the money, adds the
 * new Company to the player's line and refreshes the global company list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MellaZo;

public class CreateComPanel : PopupUIbase
{
    public string Nowselect = string.Empty;
    ButtonExtend btnCreat;
    ItemManage prefabItem;
    XmlData config;
    Transform nowSelectItem;
    ButtonExtend btnCancel;

    /// <summary>
    /// Minimum capitals of the rows built so far, kept in ascending order. InitButton uses them to
    /// pick each row's sibling index.
    /// </summary>
    List<int> money;

    public override void Init()
    {
        base.Init();
        money = new List<int>();

        btnCreat = transform.Find("btnCreate").GetComponent<ButtonExtend>();
        btnCancel = transform.Find("btnCancel").GetComponent<ButtonExtend>();
        prefabItem = new ItemManage(transform.Find("Scroll View/Viewport").
            Find("Content/item").gameObject);

        btnCancel.onClick_AddListener(()=> { HideView(); });

        config = new XmlData("Company");
        foreach (var item in config.data)
        {
            Transform tran = prefabItem.Instantiate<Transform>();
            tran.gameObject.SetActive(true);
            InitButton(tran, item.Value);
        }
        // The popup starts hidden. ShowView rebuilds the rows so the founded tag reflects
        // companies created since Init.
        HideView();

        OnClickMaskCallback(() => { HideView(); });

        btnCreat.onClick_AddListener(() => {
            PlayerInfo info = GetObject<PlayerInfo>();
            if (Nowselect == null||Nowselect ==string.Empty)
            {
                // Each failing check shows a one-button hint and returns before any money is
                // spent.
                GetObject<HintPanel>().ShowHint("提示", "请选择需要创办公司", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] {
                    ()=> { GetObject<HintPanel>().HideView(); }
                });
                return;
            }
            int mmoney = MyConvert.StringToInt(config[Nowselect]["minmoney"]);
            if (GetObject<PlayerInfo>().myPLine.isHaveTypeCom(Nowselect))
            {
                GetObject<HintPanel>().ShowHint("提示", "无法创办同类型公司", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] {
                    ()=> { GetObject<HintPanel>().HideView(); }
                });
                return;
            }
            if (mmoney > info.flowMoney)
            {
                GetObject<HintPanel>().ShowHint("提示", "个人资金不足，可从公司资金中转出到个人资金", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] {
                    ()=> { GetObject<HintPanel>().HideView(); }
                });
                return;
            }
            else
                info.UseMoney(mmoney);
            Company com = new Company(info, Nowselect);
            info.myPLine.AddIndustry(com);
            GameCenter.Single.commpanyList.RefreshList();
            HideView();
        });
    }

    public override void ShowView()
    {
        base.ShowView();
        prefabItem.HideAll();
        // Clearing the list restarts the ordering, so rows are sorted only among those built in
        // this pass.
        money.Clear();
        foreach (var item in config.data)
        {
            Transform tran = prefabItem.Instantiate<Transform>();
            tran.gameObject.SetActive(true);
            InitButton(tran, item.Value);
        }
    }

    /// <summary>
    /// 初始化创建公司Item
    /// </summary>
    /// <param name="tran">那个实体</param>
    /// <param name="data">数据</param>
    public void InitButton(Transform tran, Dictionary<string, string> data)
    {
        tran.Find("type").GetComponent<Text>().text = data["name"] + "公司";
        if(GetObject<PlayerInfo>().myPLine.isHaveTypeCom(data["id"]))
        {
            tran.Find("type").GetComponent<Text>().text += "(已创办)";
        }
        tran.Find("money").GetComponent<Text>().text = "资金:" + ToolExent.ToUnitString(MyConvert.StringToFloat(data["minmoney"]), string.Empty);
        int insertIndex = 0;
        int value = MyConvert.StringToInt(data["minmoney"]);
        // Finds the first stored capital greater than this one, so equal values go after existing
        // ones. For example, with [100, 500] a value of 300 gets index 1 and a value of 500 gets
        // index 2.
        for (int i = 0; i < money.Count; i++)
        {
            if (money[i] > value)
                break;
            insertIndex++;
        }

        tran.Find("icon").GetComponent<Image>().sprite = GameCenter.Single.LoadComIcon(data["id"]);
        money.Insert(insertIndex, value);
        tran.GetComponent<ButtonExtend>().onClick_AddListener(() => {
            // Selection is by config id. The previous row's highlight image is hidden and its
            // texts are reset to black before this row is marked.
            Nowselect = data["id"];
            if (nowSelectItem != null)
            {
                nowSelectItem.Find("Image").gameObject.SetActive(false);
                nowSelectItem.Find("type").GetComponent<Text>().color = ConfigColor.Black;
                nowSelectItem.Find("money").GetComponent<Text>().color = ConfigColor.Black;
            }
            tran.Find("Image").gameObject.SetActive(true);
            tran.Find("type").GetComponent<Text>().color = ConfigColor.white;
            tran.Find("money").GetComponent<Text>().color = ConfigColor.white;
            nowSelectItem = tran;
        });
        // Sibling order mirrors the money list, so rows appear cheapest first.
        tran.SetSiblingIndex(insertIndex);
    }
}
