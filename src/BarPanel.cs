/*
 * Runs the bar screen, which shows four ad-reward rows and grants their rewards. A row's click
 * stores its reward type in nowAwardID and asks the Android SDK to show an ad. The SDK's award
 * callback, hooked in Init, then calls GetADAward, which applies the reward for that stored type,
 * starts its cooldown and rebuilds the rows. The same class also grants purchase rewards, sets
 * flags on the player's unlock data, saves, and reports each reward to the server.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using System.Collections.Generic;
using UnityEngine.Events;
using LitJson;

public class BarPanel : BaseGmManage {

	private ItemManage<BarMessageItem> prefabItem;
	private PlayerInfo play;

	private AdAwardType nowAwardID;
	public Sprite[] icon;

	public override void Init () {
		base.Init ();

		prefabItem = new ItemManage<BarMessageItem> (transform.Find("Scroll View/Viewport").Find("Content/BarItem").GetComponent<BarMessageItem>());
		// The SDK callback carries no reward type, so GetADAward relies on nowAwardID having been
		// set by the last row click.
		AndroidSDK.GetSinagle ().OnAdAward = (string json) => {
			Debug.Log(json);
			GetADAward();
		};
	}

	public override void ShowView () {
		if (play == null) {
			play = this.GetObject<PlayerInfo>();
		}
		base.ShowView ();
		RefreshView ();
	}

	public override void RefreshView () {
		base.RefreshView ();
		prefabItem.HideAll ();
		// The gift grows by 4000 for every full week of game time since the start. For example, 15
		// days gives 15/7 = 2.14, which truncates to 2, so 4000 × 3 = 12000. GetADAward repeats
		// this formula, so the shown amount matches the amount paid.
		float giftmoney = 4000 * (1 + (int)((play.GameTime () - Unit.StartTime).TotalDays / 7d));
		AddItme (
			0, 
			"天使基金",
			"可以获得少量资金",
			"金额："+giftmoney.ToUnitString(),
			play.awradManage.JudgeIsCD(AdAwardType.money)?"观看":"冷却中",
			() => {
				nowAwardID = AdAwardType.money;
				ShowAdAward();
		});
		AddItme (
			1, 
			"急救箱 ",
			"医院爸爸回复少量生命",
			"回复量："+20,
			play.awradManage.JudgeIsCD(AdAwardType.hp)?"观看":"冷却中",
			() => {
			nowAwardID = AdAwardType.hp;
			ShowAdAward();
		});
		// At 10 or more stored time-back charges, the button offers immediate use whatever the
		// cooldown state. Below 10, it shows the watch or cooling label like the other rows.
		string btnTitle = this.GetObject<AchievesManage> ().GetTimeBackTimes () >= 10 ? "使用" : play.awradManage.JudgeIsCD (AdAwardType.timeback)?"观看":"冷却中";
		AddItme (
			2, 
			"时光鸡", 
			"集满能量后可回到10天内",
			"积累次数："+this.GetObject<AchievesManage>().GetTimeBackTimes()+"/"+10,
			btnTitle,
			() => {
				nowAwardID = AdAwardType.timeback;
				ShowAdAward();
			}
		);
		AddItme (
			3, 
			"商务酒会",
			"获得商务邀请函",
			"获得数量："+1+"个",
			play.awradManage.JudgeIsCD(AdAwardType.Indinvitation)?"观看":"冷却中",
			() => {
				nowAwardID = AdAwardType.Indinvitation;
				ShowAdAward();
			}
		);
	}
	/// <summary>
	/// Reports true if any entry in the login data's month_card list has the given id. A missing
	/// login data, missing key or empty list all give false.
	/// </summary>
	public bool IsSuperVip(string id = "8"){
		if (Unit.loginData != null) {
			if(Unit.loginData.ContainsKey("month_card")){
				List<object> data = Unit.loginData["month_card"] as List<object>;
				if (data != null && data.Count > 0) {
					for(int i=0; i < data.Count;i++){
						Dictionary<string,object> obj2 = data[i] as Dictionary<string,object>;
						if(obj2["id"].ToString() == id)
							return true;
					}
				}
			}
		}
		return false;
	}

	public void ShowAdAward(){
		// A true JudgeIsCD is treated as "ready", the same case in which RefreshView shows the
		// watch label. When it is false, the click does nothing.
		if (!play.awradManage.JudgeIsCD (nowAwardID))
			return;
		string eventid = string.Empty;
		switch (nowAwardID) {
		case AdAwardType.money:
			eventid = "bbtest2_1";
			break;
		case AdAwardType.hp:
			eventid = "bbtest2_2";
			break;
		case AdAwardType.timeback:
			eventid = "bbtest2_3";
			// With a full count of 10 charges, no ad is shown and the reward is granted at once.
			if(this.GetObject<AchievesManage>().GetTimeBackTimes() >= 10){
				GetADAward();
				return;
			}
			break;
		case AdAwardType.Indinvitation:
			eventid = "bbtest2_4";
			break;
		}
		AndroidSDK.GetSinagle().ShowScene (eventid, 0.ToString (), 0.ToString (), Screen.width.ToString (), Screen.height.ToString ());
	}


	public void SendMessage(int id){
		string orderId = string.Empty;
		this.GetObject<HttpManage> ().ChargeRequest (
			id,
			(Dictionary<string,object> data) => {
			}
		);
		this.GetObject<HttpManage> ().ChargeVerify (
			orderId,
			id.ToString (),
			(Dictionary<string,object> Vdata) => {
				if(Vdata.ContainsKey("id")){

				}
			});
		overCharge (id.ToString (), false);
	}

	/// <summary>
	/// Id "7" pays 200000 and id "8" pays 1000000, and each takes one day off its own day counter.
	/// Any other id reports a reward of 100 but pays no money.
	/// </summary>
	public void GetMonthOver(string id){
		int reward = 100;
		switch (id) {
		case "7":
			reward = 200000;
			this.GetObject<PlayerInfo>().GetMoney (200000);
			play.unLockManage.VipDay--;
			break;
		case "8":
			reward = 1000000;
			this.GetObject<PlayerInfo>().GetMoney (1000000);
			play.unLockManage.SupVipDay--;
			break;
		}
		this.GetObject<HttpManage>().SendChargeGetReward(id, reward);
		this.GetObject<HintPanel>().ShowHint("系统提示", "领取成功", new string[]{"确定"}, new UnityEngine.Events.UnityAction[]{
			new UnityEngine.Events.UnityAction(() => {
				this.GetObject<HintPanel>().HideView();
			})});
		RefreshView ();
	}

	public void overCharge(string id,bool isFirst = false){
		int reward = 0;
		switch (id) {
		// The first purchase of id "1" pays 10000 twice, for a reward of 20000. After that Isfrist
		// is false and each purchase pays 10000.
		case "1":
			reward = 10000;
			this.GetObject<PlayerInfo>().GetMoney(10000);
			if(this.GetObject<PlayerInfo>().unLockManage.Isfrist){
				this.GetObject<PlayerInfo>().GetMoney(10000);
				reward = 20000;
				isFirst = false;
			}
			this.GetObject<PlayerInfo>().unLockManage.Isfrist = false;
			break;
		case "2":
			// Ids "2" to "4" pay double while their Charge flag is unset, then set the flag, so
			// only the first purchase of each is doubled.
			this.GetObject<PlayerInfo>().GetMoney(100000 * (!play.unLockManage.Charge1? 2:1));
			reward = 100000 * (!isFirst ? 2 : 1);
			play.unLockManage.Charge1 = true;
			break;
		case "3":
			this.GetObject<PlayerInfo>().GetMoney(1000000* (!play.unLockManage.Charge2? 2:1));
			play.unLockManage.Charge2 = true;
			reward = 1000000 * (!isFirst ? 2 : 1);
			break;
		case "4":
			this.GetObject<PlayerInfo>().GetMoney(1000000000* (!play.unLockManage.Charge3? 2:1));
			play.unLockManage.Charge3 = true;
			reward = 1000000000 * (!isFirst ? 2 : 1);
			break;
		case "5":
			play.setting.Speed2 = 1;
			SetSpeed();
			break;
		case "6":
			play.setting.Speed4 = 1;
			SetSpeed();
			break;
		case "7":
			play.unLockManage.VipDay +=30;
			break;
		case "8":
			play.unLockManage.VipDay +=30;
			break;
		case "9":
			this.GetObject<PlayerInfo>().GetMoney(3000000);
			reward = 3000000;
			play.unLockManage.fund2 = true;
			break;
		case "10":
			this.GetObject<PlayerInfo>().GetMoney(80000000);
			reward = 80000000;
			play.unLockManage.fund4 = true;
			break;

		}
		this.GetObject<HintPanel>().ShowHint("系统提示", "购买成功", new string[]{"确定"}, new UnityEngine.Events.UnityAction[]{
			new UnityEngine.Events.UnityAction(() => {
				this.GetObject<HintPanel>().HideView();
			})});
		play.SaveData ();
		this.GetObject<HttpManage>().SendChargeGetReward(id, reward);
		RefreshView ();
	}

	/// <summary>
	/// The speed starts at 1, adds 1 for Speed4 and adds 0.5 for Speed2. Both give 2.5, Speed2
	/// alone gives 1.5 and Speed4 alone gives 2.
	/// </summary>
	public void SetSpeed(){
		float speed = 1f;
		if (play.setting.Speed4 == 1)
			speed++;
		if (play.setting.Speed2 == 1)
			speed += 0.5f;
		GameCenter.Single.ChangADaySpeed (speed);
	}

	/// <summary>
	/// The index selects the sprite from icon, so icon needs at least four entries. Note that des
	/// is passed as InitShow's info and goes to the "Accuracy" text, while info goes to the "Desc"
	/// text.
	/// </summary>
	public void AddItme(int index,string title, string info,string des = "" ,string btn = null, UnityAction onclick = null){
		BarMessageItem barMesssage = prefabItem.Instantiate ();
		barMesssage.Init ();
		barMesssage.InitShow (icon[index],title,des,info,btn,onclick);
		barMesssage.ShowView ();
	}

	/// <summary>
	/// Only the reward stored in nowAwardID is granted. For time-back, a full count of 10 opens the
	/// set-back panel, and any lower count adds one charge.
	/// </summary>
	public void GetADAward(){
		switch (nowAwardID) {
		case AdAwardType.money:
			play.GetMoney (4000 * (1 + (int)((play.GameTime () - Unit.StartTime).TotalDays / 7d)));
			break;
		case AdAwardType.hp:
			play.hospital.GetAdAwardHp ();
			break;
		case AdAwardType.timeback:
			AchievesManage achievesManage = this.GetObject<AchievesManage> ();
			if (achievesManage.GetTimeBackTimes () >= 10) {
				this.GetObject<ChangeValuePanel>().ShowSetBackTime();
			} else {
				achievesManage.AddTimeBackTimes ();
			}
			break;
		case AdAwardType.Indinvitation:
			play.AddCollect ("300", 1);
			break;
		}
		// The cooldown is started after every grant, including the direct time-back use that skips
		// the ad.
		play.awradManage.SetTime (nowAwardID);
		RefreshView ();
	}



}
