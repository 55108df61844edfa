/*
 * Panel with a grid of HouseItem children and a follow toggle. Init initializes every grid child,
 * wires the toggle to play.setting.HouseAttention, and starts the panel hidden. ShowView fetches
 * PlayerInfo lazily and takes over the parent's shared Bottom bar, pointing its back button at
 * HideView. HideView releases the bar, restores the home frame's buttons and shows the invest
 * panel's button column again.
 */
using SaveDataPacket;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayHoursPanel : BaseGmManage
{

    ButtonExtend btnBack;
    Text labTitle;
    List<HouseItem> houses;
    PlayerInfo play;

    Text labPhase, labLastResult, labTime,labInfo;
    Toggle isAttention;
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
        // play is fetched only in ShowView, so this handler needs the panel to have been shown
        // first.
        isAttention.onValueChanged.AddListener((bool bo)=>
        {
            play.setting.HouseAttention=bo;
        });
        labInfo=transform.Find("info").GetComponent<Text>();
        houses = new List<HouseItem>();
        // Every child of HouseGrid must carry a HouseItem, since houses[a] is used right after
        // Add; the list follows the child order.
        for (int a = 0; a < houseBox.childCount; a++)
        {
            houses.Add(houseBox.GetChild(a).GetComponent<HouseItem>());
            houses[a].Init();
        }
        gameObject.SetActive(false);
    }
    public override void ShowView()
    {
        base.ShowView();
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        btnBack.transform.parent.gameObject.SetActive(true);
        labTitle.text = string.Empty;
        GameCenter.Single.homeFrame.SetButton(false);
        // Listeners are cleared first because the Back button is shared with the sibling panels
        // under the same parent.
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() =>
        {
            HideView();
        });
    }


    public override void HideView()
    {
        base.HideView();
        btnBack.transform.parent.gameObject.SetActive(false);
        GameCenter.Single.homeFrame.SetButton(true);
        GameCenter.Single.investPanel.SetButtonPanel(true);
    }

}
