/*
 * Fills one reward row with its icon, title, two text lines and an optional action button.
 */
using UnityEngine;
using MellaZo;
using UnityEngine.UI;
using UnityEngine.Events;

public class BarMessageItem : BaseGmManage {
	private Text labtitle;
	private Text labinfo;
	private Text labcont;
	private Text labBtn;
	private Image imgIcon;

	private ButtonExtend btnbuy;

	public override void Init () {
		base.Init ();
		labtitle = transform.Find ("Mtype").GetComponent<Text> ();
		labinfo = transform.Find ("Accuracy").GetComponent<Text> ();
		labcont = transform.Find ("Desc").GetComponent<Text> ();
		btnbuy = transform.Find ("Button").GetComponent<ButtonExtend> ();
		labBtn = transform.Find ("Button/Text").GetComponent<Text> ();
		imgIcon = transform.Find ("Image").GetComponent<Image> ();
	}

	public void InitShow(Sprite icon,string title, string info, string labcont, string btn,UnityAction OnClick){
		// A null btn hides the button, so the row shows text only. Otherwise the old listeners are
		// removed before OnClick is added, so a reused row fires only the newest handler.
		if (btn == null) {
			btnbuy.gameObject.SetActive (false);
		} else {
			btnbuy.gameObject.SetActive (true);
			btnbuy.onClick_RemoveAllListener ();
			btnbuy.onClick_AddListener (OnClick);
			labBtn.text = btn;
		}
		labtitle.text = title;
		labinfo.text = info;
		this.labcont.text = labcont;
		this.imgIcon.sprite = icon;
	}
}
