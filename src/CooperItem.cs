/*
 * One row showing a cooperation entry. Init caches the child widgets. InitView then fills them
 * with either a completed badge or the price, the charm requirement and an action button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公司的商务合作状态显示的条目
/// </summary>
public class CooperItem : BaseGmManage
{
    Image icon;
    Text labName;
    Text labInfo;
    GameObject state;
    ButtonExtend btnCooper;
    public override void Init()
    {
        icon = transform.Find("Image").GetComponent<Image>();
        labName = transform.Find("name").GetComponent<Text>();
        labInfo = transform.Find("info").GetComponent<Text>();
        state = transform.Find("state").gameObject;
        btnCooper = transform.Find("Button").GetComponent<ButtonExtend>();
    }

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="icon">技术图标</param>
    /// <param name="comName">技术名 </param>
    ///  <param name="info">技术效果</param>
    /// <param name="needmoney">需要金额</param>
    /// <param name="needCharm">需要魅力值</param>
    /// <param name="isCoomperation">是否已达成合作</param>
    public void InitView(Sprite icon, string comName, string info, string needmoney, string needCharm, bool isCoomperation,  bool havecharm = true,UnityEngine.Events.UnityAction callBack=null)
    {
        // A null sprite leaves the previously shown icon in place.
        if(icon!=null)
        {
            this.icon.sprite = icon;
        }
        labName.text = comName;
        if (isCoomperation)
        {
            state.SetActive(true);
            btnCooper.gameObject.SetActive(false);
            labInfo.text = "效果:" + info + "\n";
        }
        else
        {
            // The charm line is tinted black when the player meets the requirement and red
            // otherwise, through a rich-text color tag built from the RGBA hex.
            string str = ColorUtility.ToHtmlStringRGBA(havecharm?ConfigColor.Black: ConfigColor.red);
            labInfo.text = "效果:" + info + "\n价格:" + needmoney + "\n<color=#" + str + ">魅力值需求:" + needCharm+"</color>";
            state.SetActive(false);
            btnCooper.gameObject.SetActive(true);
            // Old listeners are cleared first, so re-rendering the same row leaves only the latest
            // callback on the button.
            btnCooper.onClick_RemoveAllListener();
            btnCooper.onClick_AddListener(callBack);
        }
    }
}
