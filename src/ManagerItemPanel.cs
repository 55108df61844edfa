/*
 * One row in the talent-market list. Init caches the name, ability and liking texts, the icon and
 * the button, and sets the button caption. InitShowView fills the row and clears the button's
 * listeners before adding Onclick, so a row filled more than once keeps only its latest handler.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveDataPacket;
using MellaZo;
using UnityEngine.Events;
using DG.Tweening;

public class ManagerItemPanel : BaseGmManage
{
    Text labname, labpower, lablike;
    ButtonExtend btnClick;
    Image imgIcon;
    public override void Init()
    {
        base.Init();
        labname = transform.Find("name").GetComponent<Text>();
        labpower = transform.Find("power").GetComponent<Text>();
        lablike = transform.Find("like").GetComponent<Text>();
        btnClick = transform.Find("Button").GetComponent<ButtonExtend>();
        imgIcon=transform.Find("Image").GetComponent<Image>();
        btnClick.transform.GetChild(0).GetComponent<Text>().text = "邀请";
    }

    public void InitShowView(Sprite icon,string name, string power, string like,UnityEngine.Events.UnityAction Onclick)
    {
        imgIcon.sprite=icon;
        labname.text = name;
        lablike.text = like;
        labpower.text = "能力:" + power;
        btnClick.onClick_RemoveAllListener();
        btnClick.onClick_AddListener(Onclick);
        btnClick.interactable=true;
    }
}
