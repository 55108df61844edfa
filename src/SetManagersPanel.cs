/*
 * Popup listing the player's managers that are either unassigned or already on the given company,
 * followed by a trailing vacant row. Clicking a manager row releases any manager currently on the
 * company by clearing its Com, then gives the chosen one the company's typeid. It then refreshes
 * the industry view and closes. Both click handlers keep the company's manager.Id and each
 * ManagerData.Com in step with each other.
 */
using System;
using MellaZo;
using UnityEngine;
/// <summary>
/// 选择经理面板
/// </summary>
public class SetManagersPanel : PopupUIbase
{

    #region  组件

    /// <summary>
    /// Pool of rows built from the template row under the scroll content; HideAll and Instantiate
    /// reuse it on each display.
    /// </summary>
    private ItemManage<SetManagersItem> itemlist;

    /// <summary>
    /// Fetched lazily on the first InitShowView call and reused afterwards.
    /// </summary>
    PlayerInfo play;

    GameObject emptyHint;

    #endregion

    public SetManagersPanel()
    {

    }

    public override void Init()
    {
        base.Init();
        //提示组件
        itemlist = new ItemManage<SetManagersItem>(transform.Find("Scroll View/Viewport").Find("Content/SetManagersItem").GetComponent<SetManagersItem>());
        emptyHint = transform.Find("Text").gameObject;
        // Clicking the mask outside the popup closes it without changing any assignment.
        this.OnClickMaskCallback(() =>
        {
            HideView();
        });
    }

    public void InitShowView(Company com)
    {
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        itemlist.HideAll();
        for (int i = 0; i < play.managers.managers.Count; i++)
        {
            SaveDataPacket.ManagerData data = play.managers.managers[i];
            // Only managers with a null or empty Com, or with this company's typeid, are listed;
            // managers on other companies are skipped.
            if (data.Com == string.Empty || data.Com == null || data.Com == com.typeid)
            {
                SetManagersItem item = itemlist.Instantiate();
                // The row title is the configured name and level, each followed by three spaces.
                string name = play.managers.ManagerConfig[data.Id]["name"] + "   " + play.managers.ManagerConfig[data.Id]["level"] + "   ";
                string skill = play.managers.SkillConfig[play.managers.ManagerConfig[data.Id]["passive"]]["desc"] + " "
                    + data.Value + "%";
                string icon = play.managers.ManagerConfig[data.Id]["icon"];
                item.InitView(GameCenter.Single.LoadHeadIcon(icon), name, skill, delegate ()
                {
                    // The previous manager is released before the new one is assigned, so no
                    // manager keeps pointing at a company that no longer holds it.
                    if (com.manager.Id != string.Empty && com.manager.Id != null)
                    {
                        play.managers.GetManager(com.manager.Id).Com = string.Empty;
                    }
                    data.Com = com.typeid;
                    com.manager.Id = data.Id;
                    GameCenter.Single.industryInfo.RefreshManager();
                    HideView();
                });
                if (data.Com == com.typeid)
                {
                    item.SetSelect();
                }
                else
                {
                    item.SetCancel();
                }
            }
        }
        // The hint depends on the total manager count, not the filtered count; when managers exist
        // but all belong elsewhere, only the vacant row is listed.
        if (play.managers.managers.Count == 0)
        {
            emptyHint.SetActive(true);
        }
        else
        {
            // The vacant row is created after the manager rows, so it comes last in the pool
            // order.
            SetManagersItem item = itemlist.Instantiate();
            emptyHint.SetActive(false);
            item.InitView(null, "空缺该职位", string.Empty, delegate ()
            {
                if (com.manager.Id != string.Empty && com.manager.Id != null)
                {
                    play.managers.GetManager(com.manager.Id).Com = string.Empty;
                }
                com.manager.Id = string.Empty;
                GameCenter.Single.industryInfo.RefreshManager();
                HideView();
            });
            // The vacant row is highlighted when the company's manager id is null or empty.
            if (com.manager.Id == string.Empty || com.manager.Id == null)
            {
                item.SetSelect();
            }
            else
            {
                item.SetCancel();
            }
        }
        ShowView();

    }
}
