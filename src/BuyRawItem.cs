/*
 * Runs one raw-material row in the purchase popup, where the player picks a quantity with four
 * hold-to-repeat buttons or a slider. Every change is clamped to what the company's money can buy
 * at the row's unit price, and the total is recomputed. The chosen quantity is passed back through
 * SetItemNum so the panel can remember it. BuyRaw later charges the company and adds the items to
 * the player's packet.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using UnityEngine.Events;
#pragma warning disable

public class BuyRawItem : BaseGmManage {
	private int numofOne = 100;
	private int numofTen = 1000;

	private ButtonExtend btnAdd10;
	public ButtonExtend btnAdd1;
	private ButtonExtend btnMinus1;
	private ButtonExtend btnMinus10;
	private ScrollBarExtend sbSetNum;
	private Text labName;
	private Text labTotal;
	private Text labMoney;
	private Text labNum;
	private PlayerInfo play;
	private Image icon;
	private TimeAction ChangeNum;

	public UnityAction OnGuide;

	private string id;
	private int num;

	private Company compay;
	private UnityAction<string,int> SetItemNum;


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
		labMoney = transform.Find("Money").GetComponent<Text>();
		labNum = transform.Find("labNum").GetComponent<Text>();
		labName = transform.Find("Name").GetComponent<Text>();
		btnAdd10 = transform.Find("add10").GetComponent<ButtonExtend>();
		btnAdd1= transform.Find("add1").GetComponent<ButtonExtend>();
		btnMinus1= transform.Find("minus1").GetComponent<ButtonExtend>();
		btnMinus10= transform.Find("minus10").GetComponent<ButtonExtend>();
		btnAdd1.GetComponentInChildren<Text> ().text = "+" + numofOne;
		btnAdd10.GetComponentInChildren<Text> ().text = "+" + numofTen;
		btnMinus1.GetComponentInChildren<Text> ().text = "-" + numofOne;
		btnMinus10.GetComponentInChildren<Text> ().text = "-" + numofTen;
		labTotal= transform.Find("Totla").GetComponent<Text>();
		icon = transform.Find("Image").GetComponent<Image>();
		sbSetNum = transform.Find("Scrollbar").GetComponent<ScrollBarExtend>();

		player = this.GetObject<PlayerInfo>();

		// The first step is applied at once, and a repeating tick is started only if none is
		// running yet. While the guide step is below 4, the add-one button never repeats. It
		// resumes the game and invokes OnGuide instead, so OnGuide must be set before then.
		btnAdd1.OnPointDown.AddListener(()=>{
			SetNum(numofOne);
			if(ChangeNum != null) return;
			if(play.unLockManage.GetGuideStep() < 4){
				GameCenter.Single.PlayGame();
				OnGuide.Invoke();
				return;
			}
			ChangeNum = TickManage.DeaultTick.InvokeLoop(o=>{
				SetNum(numofOne);
			},500,50);
		});
		btnAdd10.OnPointDown.AddListener(()=>{
			SetNum(numofTen);
			if(ChangeNum != null) return;
			ChangeNum = TickManage.DeaultTick.InvokeLoop(o=>{
				SetNum(numofTen);
			},500,50);
		});
		btnMinus1.OnPointDown.AddListener(()=>{
			SetNum(-numofOne);
			if(ChangeNum != null) return;
			ChangeNum = TickManage.DeaultTick.InvokeLoop(o=>{
				SetNum(-numofOne);
			},500,50);
		});
		btnMinus10.OnPointDown.AddListener(()=>{
			SetNum(-numofTen);
			if(ChangeNum != null) return;
			ChangeNum = TickManage.DeaultTick.InvokeLoop(o=>{
				SetNum(-numofTen);
			},500,50);
		});
		// Releasing any button stops the shared repeat tick, so at most one repeat runs at a time.
		btnAdd1.OnPointUp.AddListener(()=>{
			TickManage.DeaultTick.ClearInvoke(ChangeNum);
			ChangeNum = null;
		});
		btnAdd10.OnPointUp.AddListener(()=>{
			TickManage.DeaultTick.ClearInvoke(ChangeNum);
			ChangeNum = null;
		});
		btnMinus1.OnPointUp.AddListener(()=>{
			TickManage.DeaultTick.ClearInvoke(ChangeNum);
			ChangeNum = null;
		});
		btnMinus10.OnPointUp.AddListener(()=>{
			TickManage.DeaultTick.ClearInvoke(ChangeNum);
			ChangeNum = null;
		});
		sbSetNum.onValueChanged.AddListener((float value)=>{
			if(sbSetNum.isDrag){
				float all =(float)compay.GetAllMoney();
				// The slider position maps to a share of the most units the money can buy. For
				// example, 5000 money at price 30 with the slider at 0.5 gives floor(166.7 × 0.5)
				// = 83. Negative money is treated as 0.
				num = Mathf.FloorToInt((all < 0 ? 0 : all)/ price * value);
				labNum.text = num.ToString();
				SetTolta();
				SetItemNum(id,num);
			}
		});
		num = 0;
	}
	public void InitValue(){
		num = 0;
		totla = 0;
		price = 0;

	}

	public void InitShowView(string id,Company com,int num,UnityAction<string,int> SetNum){
		this.id = id;
		sbSetNum.value = 0;
		compay = com;
		this.num = num;
		XmlData data = new XmlData("Item");
		labName.text = data[id]["name"];
		icon.sprite = GameCenter.Single.LoadItemIcon(data[id]["icon"]);
		RefreshView ();
		labNum.text = num.ToString();
		SetItemNum = SetNum;
	}
					

	public override void RefreshView () {
		// A negative buy price means the item has no buy price for this company type, so the sell
		// price is used as the unit price.
		price = player.GetItemBuyPrice (id,compay.typeid);
		if (price < 0) {
			price = player.GetItemSellPrice(id,compay.typeid);
		}
		labMoney.text = "单价:"+price.ToString("F0");
		SetTolta ();
	}

	public void SetNum(int dalte){
		num += dalte;
		if (num < 0) {
			num = 0;
		}
		// This is the most units the money can afford. For example, 1000 money at price 30 gives
		// 33, so a requested 100 is clamped to 33 and the slider is set to 33/33 = 1. With nothing
		// affordable, the slider is left where it was.
		int countnum = Mathf.FloorToInt ((float)compay.GetAllMoney() / price);
		countnum = countnum < 0? 0 : countnum;
		if (num > countnum) {
			num = countnum;
		}
		if (countnum != 0) {
			sbSetNum.value = (float)num / (float)countnum;
		}
		labNum.text = num.ToString();
		SetTolta ();
		SetItemNum (id,num);
	}
	private float price;
	private float totla;
	public void SetTolta(){
		totla = num * price;
		double all = compay.GetAllMoney ();
		// With a positive balance, a total above the balance lowers num to the affordable count. A
		// zero or negative balance leaves the total as it is.
		if (all >0 && totla > all) {
			num = Mathf.FloorToInt ((float)compay.GetAllMoney() / price);
			totla = num * price;
		}
		labTotal.text = "总价:"+totla.ToString ("F0");
	}

	public float GetAllPrice(){
		return totla;
	}

	/// <summary>
	/// The stored total is charged without checking the money here, because BuyRawPanel compares
	/// the sum of all rows against the balance first.
	/// </summary>
	public void BuyRaw(){
		if (num <= 0)
			return;
		compay.UseMoney (totla);
		player.packet.AddItem (id,num);
	}

	/// <summary>
	/// Disabling the row drops the quantity and stops any repeat that is still running, so a hidden
	/// row cannot keep changing its count.
	/// </summary>
	public void OnDisable(){
		num = 0;
		TickManage.DeaultTick.ClearInvoke (ChangeNum);
		ChangeNum = null;
	}
}
