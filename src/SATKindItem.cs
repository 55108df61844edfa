/*
 * Lists the tech entries that belong to one company, using pooled SATInstanceItem copies of a
 * hidden template child. InitShow hides every pooled item. It then walks all of the player's tech
 * data and passes each entry whose Tech config "company" field equals the id to AddInstance.
 * AddInstance drops entries whose prerequisites are unmet and places the rest according to
 * nowIndex. When the number of entries counted in nowShowNum differs from the previous call,
 * IndustryInfo is asked to refresh its label. Init must run first, because it creates the pool and
 * the config tables.
 */
using UnityEngine;
using System.Collections.Generic;
using SaveDataPacket;
using UnityEngine.UI;
using MellaZo;

public class SATKindItem : BaseGmManage
{

    private SATInstanceItem sATItemPrefab;
    private Text title;
    private XmlData data;
    private XmlData comdata;
    private List<SATInstanceItem> itemList;
    private int nowIndex;
    private int lastShowNum;
    private int nowShowNum;
    public override void Init()
    {
        base.Init();
        // The template child stays hidden. It is only the clone source and supplies the parent
        // that pooled items are attached to.
        sATItemPrefab = transform.Find("SATItem").GetComponent<SATInstanceItem>();
        sATItemPrefab.HideView();

        data = new XmlData("Tech");
        itemList = new List<SATInstanceItem>();
        comdata = new XmlData("Company");
    }
    public bool InitShow(string id, bool isShowCompelet = true)
    {
        ScienceATechnoloyData[] allSat = GetObject<PlayerInfo>().SatManage.GetAllSATData();
        HideAllItem();
        nowIndex = 0;
        nowShowNum = 0;
        bool isLegal = false;
        for (int i = 0; i < allSat.Length; i++)
        {
            if (id == data[allSat[i].Id]["company"])
                if (AddInstance(allSat[i], isShowCompelet))
                    isLegal = true;
        }
        if (nowShowNum != lastShowNum)
            GetObject<IndustryInfo>().RefreshLabel(true);
        lastShowNum = nowShowNum;
        return isLegal;
    }
    /// <summary>
    /// If the item's InitShow returns true, the item goes to sibling slot nowIndex, is active only
    /// when isShowCompelet is true, and the method returns true. Otherwise it goes to nowIndex + 1,
    /// is active only when isShowCompelet is false, and both counters advance.
    /// </summary>
    public bool AddInstance(ScienceATechnoloyData satdata, bool isShowCompelet = true)
    {
        if (!FrontIsSatisfy(satdata.Id))
            return false;
        SATInstanceItem instance = GetDisableItem();
        if (instance == null)
        {
            instance = Instantiate(sATItemPrefab.gameObject).GetComponent<SATInstanceItem>();
            itemList.Add(instance);
        }
        instance.transform.SetParent(sATItemPrefab.transform.parent, false);
        instance.transform.localScale = Vector3.one;
        instance.Init();
        instance.ShowView();
        if (instance.InitShow(satdata.Id, data[satdata.Id]))
        {
            instance.transform.SetSiblingIndex(nowIndex);
            instance.gameObject.SetActive(isShowCompelet);
            return true;
        }
        else
        {
            instance.transform.SetSiblingIndex(nowIndex + 1);
            instance.gameObject.SetActive(!isShowCompelet);
            nowIndex++;
            nowShowNum++;
        }
        return false;
    }
    private void HideAllItem()
    {
        for (int i = 0; i < itemList.Count; i++)
            itemList[i].gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns the first pooled item whose IsActive is false. It returns null when every item is in
    /// use, which makes AddInstance clone the template.
    /// </summary>
    private SATInstanceItem GetDisableItem()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!itemList[i].IsActive())
                return itemList[i];
        }
        return null;
    }
    /// <summary>
    /// Any item whose own RefreshView returns true is moved to the end of its parent's children, in
    /// pool order.
    /// </summary>
    public override void RefreshView()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].RefreshView())
                itemList[i].transform.SetAsLastSibling();
        }
    }
    /// <summary>
    /// The "pre" field is either "-1" for no prerequisite or ';'-separated "techId|level" pairs.
    /// For example, "a|3;b|1" needs tech a at level 3 or higher and tech b at level 1 or higher;
    /// one shortfall returns false.
    /// </summary>
    public bool FrontIsSatisfy(string id)
    {
        if (data[id]["pre"] == "-1")
            return true;
        string[] items = data[id]["pre"].Split(';');
        for (int i = 0; i < items.Length; i++)
        {
            string[] pre = items[i].Split('|');
            if (GetObject<PlayerInfo>().SatManage.GetDataById(pre[0]).Lv < MyConvert.StringToInt(pre[1]))
                return false;
        }
        return true;
    }
}
