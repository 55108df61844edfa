/*
 * Shows the current robot race from play.robotManage.RaceData(): the phase number, the rules, one
 * HouseItem per entrant placed by its numeric Id, the top three entrants, the start or next-phase
 * date, and the company the player entered. The player's own slot (RobotManager.myId) is replaced
 * by a join button until a company is chosen, and that button opens the BuildChangeSllot selector,
 * whose hide callback redraws this panel through InitShow. ShowView takes over the shared Bottom
 * bar and calls InitShow, and InvestPanel.RefreshView calls InitShow directly while the panel is
 * active.
 */
using SaveDataPacket;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using UnityEngine.Events;
public class RobotRacePanel : BaseGmManage
{

    ButtonExtend btnBack;
    Text labTitle;
    List<HouseItem> houses;
    PlayerInfo play;

    Text labPhase, labLastResult, labTime,labInfo;
    Toggle isAttention;
    ButtonExtend btnJoin;
    BuildChangeSllot SelCom;
    public override void Init()
    {
        base.Init();
        btnBack = transform.parent.Find("Bottom/Back").GetComponent<ButtonExtend>();
        labTitle = transform.parent.Find("Bottom/Text").GetComponent<Text>();
        labTime=transform.Find("time").GetComponent<Text>();

        labPhase = transform.Find("Title").GetComponent<Text>();
        labLastResult = transform.Find("Result").GetComponent<Text>();
        var houseBox = transform.Find("HouseGrid");
        isAttention=transform.Find("Toggle").GetComponent<Toggle>();
        // The join button sits inside HouseGrid but has no HouseItem, which is why the loop below
        // skips children without one.
        btnJoin=transform.Find("HouseGrid/ClickJoin").GetComponent<ButtonExtend>();
        SelCom=transform.parent.Find("ChangeSllot").GetComponent<BuildChangeSllot>();
        isAttention.onValueChanged.AddListener((bool bo)=>
        {
            play.setting.HouseAttention=bo;
        });
        labInfo=transform.Find("info").GetComponent<Text>();
        houses = new List<HouseItem>();
        for (int a = 0; a < houseBox.childCount; a++)
        {
            var temp=houseBox.GetChild(a).GetComponent<HouseItem>();
            if(temp!=null)
            {
                houses.Add(temp);
                temp.Init();
            }
        }
        gameObject.SetActive(false);
        btnJoin.onClick_AddListener(()=>{SelCom.ShowSelectComView();});
    }
    public override void ShowView()
    {
        base.ShowView();
        btnBack.transform.parent.gameObject.SetActive(true);
        labTitle.text = "机器人大赛";
        GameCenter.Single.homeFrame.SetButton(false);
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() =>
        {
            HideView();
        });
        InitShow();
    }

 /// <summary>
 /// Rebuilds every text and slot on each call; the race data is read again through RaceData() at
 /// each use rather than cached.
 /// </summary>
 public void InitShow()
 {
    if (play == null)
    {
        play = GetObject<PlayerInfo>();
    }
    isAttention.isOn=play.setting.HouseAttention;
         labPhase.text="第"+play.robotManage.RaceData().PhaseNum+"期";
        labLastResult.text = "规则：报名并选择代表公司后，比赛结束日可查看结果；";
        labLastResult.text+="\n1.赢得比赛后，所代表的公司将会获得更多的关注度；";
        labLastResult.text+="\n2.并有机会获得一份神秘奖励，请及时查看通知；";

        // Registered on every draw, so closing the company selector redraws this panel with the
        // newly chosen company.
        SelCom.OnHideViewCallback(()=>{InitShow();});
        for(int a=0;a<play.robotManage.RaceData().NpcRobot.Count;a++)
        {
            RobotoData temp= play.robotManage.RaceData().NpcRobot[a];
            // The slot index is Id minus one, so Id "3" fills houses[2]; entrant Ids must run from
            // 1 to houses.Count.
            int room=MyConvert.StringToInt(temp.Id)-1;
            houses[room].InitShow(temp,play,play.robotManage.nowSkip,temp.Rank);
            if(temp.Id==RobotManager.myId)
            {
                // Before the race runs (nowSkip 0), the player's slot shows only once a company is
                // entered; otherwise the join button takes its place. After the race, the slot
                // shows only if the player joined, and a bonus line appears for ranks 0 to 2,
                // using addtionValue[Rank].
                if(play.robotManage.nowSkip==0)
                {
                    if(play.robotManage.RaceData().Comid==string.Empty)
                    {
                        btnJoin.gameObject.SetActive(true);
                        houses[room].gameObject.SetActive(false);
                    }
                    else
                    {
                        houses[room].InitShow(temp,play,play.robotManage.nowSkip,temp.Rank);
                        btnJoin.gameObject.SetActive(false);
                        houses[room].gameObject.SetActive(true);
                    }
                    labLastResult.text+="\n当前效果:无";
                }
                else
                {
                    if(play.robotManage.RaceData().IsJoin)
                    {
                        houses[room].InitShow(temp,play,play.robotManage.nowSkip,temp.Rank);
                        if(temp.Rank<3) labLastResult.text+=string.Format("\n当前效果:{0}公司所有产品销量增加{1}%",play.myPLine.GetComById(play.robotManage.RaceData().Comid).name,play.robotManage.addtionValue[temp.Rank]);
                        btnJoin.gameObject.SetActive(false);
                        houses[room].gameObject.SetActive(true);
                    }
                    else
                    {
                                btnJoin.gameObject.SetActive(false);
                                houses[room].gameObject.SetActive(false);
                                labLastResult.text+="\n当前效果:无";
                        
                    }
                }
            }

            // Rank 0 assigns labInfo and ranks 1 and 2 append to it, so the podium reads in order
            // only when the rank-0 entrant comes before the others in NpcRobot.
            if(temp.Rank==0)
            {
                labInfo.text="冠军:"+temp.Name+"("+temp.Grade.ToString("F0")+"分)";
            }
             else if(temp.Rank==1)
            {
                labInfo.text+="\n亚军:"+temp.Name+"("+temp.Grade.ToString("F0")+"分)";
            }
             else if(temp.Rank==2)
            {
                labInfo.text+="\n季军:"+temp.Name+"("+temp.Grade.ToString("F0")+"分)";
            }
        }

        // The date counts from the race data's LastTime: two days later before the race (NowSkip
        // 0), seven days later after it, so a LastTime on the 3rd gives the 5th or the 10th. Only
        // the month and day are shown.
        if(play.robotManage.RaceData().NowSkip==0)
        {
            DateTime dt=play.robotManage.RaceData().LastTime.ToDateTime();
            dt=dt.AddDays(2);
            labTime.text="开赛日期:"+dt.Month+"月"+dt.Day+"日";
        }
        else
        {
            DateTime dt=play.robotManage.RaceData().LastTime.ToDateTime();
            dt=dt.AddDays(7);
            labTime.text="下期日期:"+dt.Month+"月"+dt.Day+"日";
        }

        if(play.robotManage.RaceData().Comid!=string.Empty)
        {
            labTime.text+="\n参赛代表:"+play.myPLine.GetComById(play.robotManage.RaceData().Comid).name;
        }
        else
          labTime.text+="\n暂未参与" ;

        // The first phase has no previous result, so any podium text written above is replaced.
        if(play.robotManage.RaceData().PhaseNum==1)
        {
            labInfo.text="无上期信息";
        }

        (btnJoin.transform.Find("odds") as RectTransform).GetComponent<Text>().text = "费用:" + play.robotManage.applyMoney;
 }
    /// <summary>
    /// Releases the shared Bottom bar and gives control back to the invest panel's button column.
    /// </summary>
    public override void HideView()
    {
        base.HideView();
        btnBack.transform.parent.gameObject.SetActive(false);
        GameCenter.Single.homeFrame.SetButton(true);
        GameCenter.Single.investPanel.SetButtonPanel(true);
    }
}
