/*
 * One selectable row in a manager-picking list. Init caches the child Text and Image components,
 * found by child name, along with the row's own button. InitView fills them and rebinds the click,
 * and SetSelect and SetCancel switch the highlighted look. Init must run before the other methods
 * because they use the cached fields.
 */
using DG.Tweening;
using MellaZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SetManagersItem : BaseGmManage
{
    #region 组件

    //按键监听
    private ButtonExtend btnClick;

    //经理名字
    private Text labName;
    //经理情况
    private Text labinfo;
    private GameObject imgBG;
    private Image imgIcon;

    #endregion

    public SetManagersItem()
    {
    }

    public override void Init()
    {
        base.Init();
        labName = transform.Find("title").GetComponent<Text>();
        labinfo = transform.Find("label").GetComponent<Text>();
        imgBG = transform.Find("Image").gameObject;
        imgIcon = transform.Find("head").GetComponent<Image>();
        btnClick = this.transform.GetComponent<ButtonExtend>();
    }

    public void InitView(Sprite icon, string name, string info, UnityAction Onclick)
    {
        this.labName.text = name;
        this.labinfo.text = info;
        // Listeners are cleared before the new one is added, so a reused row fires only the latest
        // callback and not every one bound on earlier displays.
        btnClick.onClick_RemoveAllListener();
        // A null icon hides the head image instead of leaving the previous sprite showing.
        if (icon != null)
        {
            imgIcon.sprite = icon;
            imgIcon.gameObject.SetActive(true);
        }
        else
        {
            imgIcon.gameObject.SetActive(false);
        }
        btnClick.onClick_AddListener(Onclick);
    }

    public void SetSelect()
    {
        labName.color = ConfigColor.white;
        labinfo.color = ConfigColor.white;
        // The selected state shows the background image and white text; SetCancel hides the image
        // and turns the text black.
        imgBG.SetActive(true);
    }

    public void SetCancel()
    {
        labName.color = ConfigColor.Black;
        labinfo.color = ConfigColor.Black;
        imgBG.SetActive(false);
    }
}
