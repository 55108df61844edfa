/*
 * Lists robot research skills from the race data, one cloned StockItem row per skill, with the
 * name, icon, duration and description looked up by skill Id in the RobotTech config. A skill
 * whose Id matches the race data's current update shows its remaining days instead of the research
 * button, and a skill at level 50 or more shows as maxed. Pressing a row's button starts research
 * through AddUpdata and redraws the whole list with ShowView, the same call InvestPanel uses to
 * refresh this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveDataPacket;
using MellaZo;
using DG.Tweening;
public class RobotTechPanel:BaseGmManage
{
ItemManage itemlist;
private XmlData config;
PlayerInfo play;
ButtonExtend btnBack;
Text labTitle;
    public override void Init()
    {
        base.Init();
        btnBack = transform.parent.Find("Bottom/Back").GetComponent<ButtonExtend>();
        labTitle = transform.parent.Find("Bottom/Text").GetComponent<Text>();
        itemlist=new ItemManage(transform.Find("Scroll View/Viewport/Content").Find("StockItem").gameObject);
        config=new XmlData("RobotTech");
    }
    public override void ShowView()
    {
        base.ShowView();
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        btnBack.transform.parent.gameObject.SetActive(true);
        labTitle.text = "机器人研究";
        GameCenter.Single.homeFrame.SetButton(false);
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() =>
        {
            HideView();
        });
        // Hides the rows from the previous draw before cloning, since ShowView runs again after
        // every research start.
        itemlist.HideAll();

        var skill = play.robotManage.RaceData().Skill;
        for(int a=0;a<skill.Count;a++)
        {
          Transform item=itemlist.Instantiate<Transform>();
          InitItem(item,skill[a],play.robotManage.RaceData().Updata);
        }
    }

    public void InitItem(Transform item,HospitalSkill skill,UpdateSATDate update)
    {
        int time = MyConvert.StringToInt(config[skill.Id]["days"]);
        (item.Find("icon") as RectTransform).GetComponent<Image>().sprite=GameCenter.Single.LoadTechIcon(config[skill.Id]["icon"]);
        var btnSeal = (item.Find("Button") as RectTransform).GetComponent<ButtonExtend>();
        btnSeal.onClick_RemoveAllListener();
        // Remaining days are update.Time minus the whole days passed since StratTime on the game
        // clock; a Time of 5 started 2 days ago shows 3.
        if (update != null && update.Id == skill.Id)
        {
            int passTime = (play.GameTime() - update.StratTime.ToDateTime()).Days;
            float lastTime = update.Time - passTime;
            (item.Find("lastTime") as RectTransform).GetComponent<Text>().text = "剩余" + lastTime + "天";
            (item.Find("lastTime") as RectTransform).gameObject.SetActive(true);
            btnSeal.gameObject.SetActive(false);
        }
        else
        {
            (item.Find("lastTime") as RectTransform).gameObject.SetActive(false);
            btnSeal.gameObject.SetActive(true);
        }
        // The duration passed to AddUpdata is the config days value read at the top of this
        // method.
        btnSeal.onClick_AddListener(() =>
        {
            play.robotManage.AddUpdata(skill.Id,time);
            ShowView();
        });

        
        (item.Find("name") as RectTransform).GetComponent<Text>().text = config[skill.Id]["name"]+"    等级:"+skill.Lv;
        // The level check runs after the update branch, so a maxed skill hides the button and
        // shows the maxed text even while it is the one being researched.
        if(skill.Lv>=50)
        {
            (item.Find("lastTime") as RectTransform).GetComponent<Text>().text = "已满级";
            (item.Find("lastTime") as RectTransform).gameObject.SetActive(true);
            btnSeal.gameObject.SetActive(false);
            (item.Find("info") as RectTransform).GetComponent<Text>().text = config[skill.Id]["desc"];
        }
        else
        {
            (item.Find("info") as RectTransform).GetComponent<Text>().text = config[skill.Id]["desc"]+"\n研究费用:" + skill.Money.ToUnitString() +"\n研究耗时:"+ time+"天" ;
        }
    }
    public override void HideView()
    {
        base.HideView();
        btnBack.transform.parent.gameObject.SetActive(false);
        GameCenter.Single.homeFrame.SetButton(true);
        GameCenter.Single.investPanel.SetButtonPanel(true);
    }
}
