/*
 * Renders the branch section of a company's industry view. ShowView reads unlock key "3" to fill
 * the title and the branch count. The two buttons route to IndustryInfo's build centre and
 * own-branch views, and hiding this view makes IndustryInfo refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
public class BuildInfoItem : BaseGmManage
{
    Text labTitle;
    Text labinfo;

    ButtonExtend btnBuildPanel;
    ButtonExtend btnMyBuild;

    PlayerInfo play;
    public override void Init()
    {
        base.Init();
        labTitle = transform.Find("title").GetComponent<Text>();
        labinfo = transform.Find("info").GetComponent<Text>();
        btnBuildPanel = transform.Find("info/btnBuild").GetComponent<ButtonExtend>();
        btnMyBuild = transform.Find("info/btnMyBuild").GetComponent<ButtonExtend>();

        btnBuildPanel.onClick.AddListener(() =>
        {
            GetObject<IndustryInfo>().ShowBuildCenter();
        });

        btnMyBuild.onClick.AddListener(() =>
        {
            GetObject<IndustryInfo>().ShowMyBuild();
        });
    }

    public void ShowView(Company com)
    {
        // PlayerInfo is fetched on the first ShowView and cached, since Init never touches it.
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        bool isUnLock = play.unLockManage.GetUnLockState("3", false);

        labTitle.text = "分店管理" + (isUnLock ? string.Empty : "(" + play.unLockManage.GetOpenPlayTime("3") + ")");
        // When the section is locked, the title carries the opening time and the info line with
        // its two buttons is hidden.
        labinfo.gameObject.SetActive(isUnLock);
        labinfo.text = "分店数量:" + play.buildManage.GetComBuildNum(com.typeid) + "/" + com.GetBuildMaxNum();
    }

    public override void HideView()
    {
        base.HideView();
        GetObject<IndustryInfo>().RefreshView();
    }
}
