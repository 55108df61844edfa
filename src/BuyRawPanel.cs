/*
 * Runs a purchase popup that lists one BuyRawItem for each raw id found in both the raw list and
 * the material list. The items are pooled: hidden items are reused and new ones are cloned from
 * the template. The quantity each row reports is kept in itemNum, so rebuilt rows start from their
 * last choice. The buy button charges every row together and then tells the caller to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using System.Collections.Generic;
using UnityEngine.Events;

public class BuyRawPanel : PopupUIbase {
	private BuyRawItem prafabItem;

	private List<BuyRawItem> itemList;

	private string[] material;

	private List<string> rawlist;

	private PlayerInfo play;

	private bool isfirst;

	private string typeid;

	private ButtonExtend btnBuy;
	public UnityEngine.Events.UnityAction<bool> RefreshIndustryInfo;

	private Company company;

	private ButtonExtend btnCancel;

	private Dictionary<string,int> itemNum;
	#region 属性
	private PlayerInfo player{
		get{
			if(play == null){
				play = this.GetObject<PlayerInfo>();
			}
			return play;
		}
		set{
			play = value;
		}
	}
	#endregion

	public override void Init () {
		base.Init ();
		prafabItem = transform.Find("Scroll View/Viewport").Find("Content/BuyRawItem").GetComponent<BuyRawItem>();
		prafabItem.HideView ();
		rawlist = new List<string> ();
		itemList = new List<BuyRawItem> ();

		btnBuy = transform.Find ("btnbuy").GetComponent<ButtonExtend> ();

		btnCancel = transform.Find("btnCancel").GetComponent<ButtonExtend>();
		btnCancel.onClick_AddListener(()=>{
			HideView();
		});
		btnBuy.onClick_AddListener (()=>{


			float all= 0;
			for(int i=0;i < itemList.Count;i++){
				all+=itemList[i].GetAllPrice();
			}

			// All rows are checked against the balance together, so either every row buys or none
			// does.
			if(all > company.GetAllMoney()){
				this.GetObject<HintPanel>().ShowHint("提示","公司资金不足，无法全部采购",new string[]{"确定"},new UnityAction[]{()=>{
						this.GetObject<HintPanel>().HideView();}});
				return;
			}
			for(int i=0;i < itemList.Count;i++){
				itemList[i].BuyRaw();
			}
			RefreshIndustryInfo(false);
			HideView ();
		});

		itemNum = new Dictionary<string,int>();
		// During the early guide, the highlight points at the first row's add-one button. Once
		// that button is pressed, it moves to the buy button. This needs at least one row in
		// itemList.
		OnShowViewCallback (()=>{
			isfirst = true;
			if(player.unLockManage.GetGuideStep() < 4){
				this.GetObject<Guide>().ShowGuide(itemList[0].btnAdd1.transform as RectTransform);
				itemList[0].OnGuide = ()=>{
					this.GetObject<Guide>().ShowGuide(btnBuy.transform as RectTransform);
				};
			}
		});
	}

	public void InitView(string[] material, List<string> rawList,string typeid,Company com){
		this.material = material;
		this.rawlist = rawList;
		this.typeid = typeid;

		company = com;
		itemNum.Clear ();
		// Resetting nowcount forces RefreshView to rebuild the rows for the new list, unless the
		// new list is empty.
		nowcount = 0;
		RefreshView ();
		ShowView ();
	}

	private int nowcount;
	public void RefreshView(){
		// The rows are rebuilt only when the raw-list length changes. Otherwise the visible rows
		// just reread their prices and totals.
		if (nowcount != rawlist.Count) {
			nowcount = rawlist.Count;
			for (int i = 0; i < itemList.Count; i++) {
				itemList [i].HideView ();
				itemList[i].InitValue();
			}
			for (int i=0; i < rawlist.Count; i++) {
				if(!JudgeCanBuy(rawlist[i]))
					continue;
				BuyRawItem item = GetDisableItem();
				int n = 0;
				if(itemNum.ContainsKey(rawlist[i]))
					n = itemNum[rawlist[i]];
				if(item != null){
					// Each row writes its chosen quantity back into itemNum under its id, so the
					// last value is kept even after the row is rebuilt.
					item.InitShowView(rawlist[i],company,n,(string id,int num)=>{
						itemNum[id] = num;
					});
					item.ShowView();
				}else{
					// No hidden row was free, so the template is cloned under the same parent. The
					// clone is initialized before InitShowView reads its UI references.
					item = GameObject.Instantiate(prafabItem.gameObject).GetComponent<BuyRawItem>();
					item.transform.SetParent (prafabItem.transform.parent,false);
					item.transform.localScale = Vector3.one;
					item.Init ();
					item.ShowView ();
					item.InitShowView (rawlist [i],company,n,(string id,int num)=>{
						itemNum[id] = num;
					});
					itemList.Add (item);
				}
			}
		} else {
			for (int i = 0; i < itemList.Count; i++) {
				if(itemList[i].IsActive())
					itemList [i].RefreshView ();
			}
		}
	}

	public BuyRawItem GetDisableItem(){
		for (int i = 0; i < itemList.Count; i++) {
			if (!itemList [i].IsActive ()) {
				return itemList [i];
			}
		}
		return null;
	}

	public override void HideView () {
		if (isfirst) {
			isfirst = false;
		}
		base.HideView ();
	}

	/// <summary>
	/// Checks with a linear search whether the id appears in material.
	/// </summary>
	private bool JudgeCanBuy(string id){
		for (int i=0;i<material.Length ; i++) {
			if(material[i] == id)
				return true;
		}
		return false;
	}
}
