/*
 * Displays one selectable product card with a title, an icon, a price and a list of text lines
 * cloned from a hidden template. When selected, the card shows a dark background with white text.
 * When not selected, it hides the background and uses black text. Clicking the card runs OnSelect
 * and then highlights it.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using System.Collections.Generic;
using UnityEngine.Events;

public class ChangeProductItem : BaseGmManage {
	private GameObject blackBG;
	private Text title;
	private Text label;
	private Text prafabText;
	private Text labMoney;
	private Image icon;

	private List<Text> items;

	private ButtonExtend btnBG;

	public UnityAction OnSelect;

	public void Init () {
		base.Init ();
		blackBG = transform.Find ("Image").gameObject;
		title = transform.Find("title").GetComponent<Text>();
		prafabText = transform.Find ("raw/item").GetComponent<Text>();
		prafabText.gameObject.SetActive (false);
		label = transform.Find("label").GetComponent<Text>();
		btnBG	 = transform.GetComponent<ButtonExtend> ();
		labMoney = transform.Find("money").GetComponent<Text> ();
		icon = transform.Find("icon").GetComponent<Image>();
		btnBG.onClick_AddListener (()=>{
			OnClick();
		});
		items = new List<Text> ();
	}

	/// <summary>
	/// The last element of raw is always the price. In sell mode, raw[0] is the stock and the lines
	/// start at index 1. For example, {"5","wood","iron","120"} shows stock 5, the lines wood and
	/// iron, and price 120. In recipe mode, every element except the last becomes a line.
	/// </summary>
	public void SetText (string name,string icon,string [] raw,bool isSell = false) {
		int star = 0;
		if (!isSell) {
			label.text = "配方:"; 
			labMoney.text = raw[raw.Length-1];
		} else {
			label.text = "库存:"+raw[0]; 
			labMoney.text = raw[raw.Length-1];
			star = 1;
		}
		title.text = name;
		this.icon.sprite = GameCenter.Single.LoadItemIcon(icon);
		ClearItem ();
		for (int i = star; i < raw.Length-1; i++) {
			GameObject obj = GameObject.Instantiate(prafabText.gameObject);
			obj.transform.SetParent(prafabText.transform.parent,false);
			obj.GetComponent<Text>().text = raw[i];
			obj.SetActive(true);
			items.Add(obj.GetComponent<Text>());
		}
		CancelSelect ();
	}

	/// <summary>
	/// Passing false highlights the card without running OnSelect. A true call needs OnSelect to be
	/// set.
	/// </summary>
	public void OnClick(bool isInit = true){
		if (isInit)
			OnSelect ();
		blackBG.SetActive (true);
		title.color = ConfigColor.white;
		label.color = ConfigColor.white;
		labMoney.color = ConfigColor.white;
		for (int i = 0; i < items.Count; i++) {
			items[i].color = ConfigColor.white;
		}
	}

	public void CancelSelect(){
		blackBG.SetActive (false);
		title.color = ConfigColor.Black;
		label.color = ConfigColor.Black;
		labMoney.color = ConfigColor.Black;
		for (int i = 0; i < items.Count; i++) {
			items[i].color = ConfigColor.Black;
		}
	}

	/// <summary>
	/// Destroys the cloned lines but keeps the hidden template, which is not in items.
	/// </summary>
	public void ClearItem(){
		for (int i = 0; i < items.Count; i++) {
			Destroy(items[i].gameObject);
		}
		items.Clear ();
	}
}
