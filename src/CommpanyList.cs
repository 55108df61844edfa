/*
 * Lists the player's companies as rows cloned from a hidden template in a scroll view, with a
 * create button that opens the company creation panel. RefreshList runs on every ShowView; it
 * destroys the old rows and builds one row per entry in the player's productLine. Each row adds a
 * money-label update to OnRefresh, and a coroutine started in OnEnable invokes OnRefresh every
 * frame. A row's button hides all panels and opens the industry info for that company.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CommpanyList : BaseGmManage
{
    private GameObject prefabCommpany;
    private List<GameObject> listItem;
    private UnityAction OnRefresh;
    ButtonExtend btnCreate;
    CreateComPanel createPanel;

    void initCommpanyItem(Transform item, Company industry)
    {
        Text labName = item.Find("name").GetComponent<Text>();
        Text labProPerty = item.Find("Property").GetComponent<Text>();
        Text labTime = item.Find("time").GetComponent<Text>();


        labName.text = industry.name;
        labProPerty.text = "可用资产:" + industry.money.ToUnitString();
        // The creation year is shown as Year minus 1900, so 2021 appears as 121.
        labTime.text = "创办时间:考拉" + (industry.time.Year - 1900) + "年" + industry.time.Month + "月" + industry.time.Day + "日";

        ButtonExtend btnGet = item.Find("Button").GetComponent<ButtonExtend>();
        btnGet.onClick_AddListener(() =>
        {
            GameCenter.Single.HideAllPanel();
            GameCenter.Single.industryInfo.InitIndustry(industry);
        });

        // Updates accumulate on this delegate. RefreshList sets OnRefresh to null before
        // rebuilding, which drops the updates of destroyed rows.
        OnRefresh += () =>
        {
            labProPerty.text = "可用资产:" + industry.money.ToUnitString();
        };

        item.Find("Image").GetComponent<Image>().sprite = GameCenter.Single.LoadComIcon(industry.companyData.Typeid);

    }

    public override void ShowView()
    {
        base.ShowView();
        RefreshList();
    }
    IEnumerator StartRefresh()
    {
        while (true)
        {
            // Yielding 0 resumes on the next frame, so the asset labels refresh once per frame.
            yield return 0;

            if (OnRefresh != null)
                OnRefresh();

        }

    }

    private void OnEnable()
    {
        StartCoroutine(StartRefresh());
    }

    public override void Init()
    {
        base.Init();

        listItem = new List<GameObject>();
        prefabCommpany = transform.Find("Scroll View/Viewport").Find("Content/ComItem").gameObject;
        btnCreate = transform.Find("Scroll View/Viewport").Find("Content/CreateCom").GetComponent<ButtonExtend>();

        btnCreate.onClick.AddListener(() =>
        {
            // The creation panel is found and initialized on the first click only.
            if(createPanel==null)
            {
                createPanel = transform.Find("CreateComPanel").GetComponent<CreateComPanel>();
                createPanel.Init();
            }
            createPanel.ShowView();
        });
        
    }

    /// <summary>
    /// Needs at least one row; with an empty list, listItem[0] throws.
    /// </summary>
    public RectTransform GetFirstItmeButton()
    {
        return listItem[0].transform.Find("Button").GetComponent<RectTransform>();
    }

    public void RefreshList()
    {
        OnRefresh = null;
        PlayerInfo owner = GetObject<PlayerInfo>();

        for (int i = 0; i < listItem.Count; i++)
        {
            Destroy(listItem[i].gameObject);
        }

        listItem.Clear();

        OnRefresh = null;
        for (int i = 0; i < owner.myPLine.productLine.Count; i++)
        {
            GameObject newGameObject;
            newGameObject = GameObject.Instantiate(prefabCommpany);
            newGameObject.transform.SetParent(prefabCommpany.transform.parent, false);
            //产线在按钮前生成
            newGameObject.transform.SetSiblingIndex(newGameObject.transform.parent.childCount - 2);
            initCommpanyItem(newGameObject.transform, owner.myPLine.productLine[i]);
            newGameObject.gameObject.SetActive(true);
            listItem.Add(newGameObject);
        }

    }
}
