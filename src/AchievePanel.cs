/*
 * Builds the achievement list by making one item per entry in the achievement config. The player's
 * saved progress for that entry's id decides whether the item is masked, marked complete and given
 * a completion time. The manager is fetched on the first showing and reused after that.
 */
using UnityEngine;
using MellaZo;
using SaveDataPacket;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievePanel : BaseGmManage {
	private ItemManage<BuildItem> itemlist;

	private AchievesManage achievesManage;

	public override void Init () {
		base.Init ();
		itemlist = new ItemManage<BuildItem> (transform.Find ("Scroll View/Viewport/Content").Find("BuildItem").GetComponent<BuildItem> ());

	}

	public override void ShowView () {
		base.ShowView ();
		itemlist.HideAll ();
		if (achievesManage == null) {
			achievesManage = this.GetObject<AchievesManage>();
		}
		// Each config entry must have name, desc, id and icon keys, because the Dictionary indexer
		// throws on a missing key.
		foreach(KeyValuePair<string,Dictionary<string,string>> data in achievesManage.config.data){
			Dictionary<string,string> dataone = data.Value;
			BuildItem build = itemlist.Instantiate();
			string name = dataone["name"];
			string desc = dataone["desc"];
			string id = dataone["id"];
			AchieveData achieve = null;
			if(achievesManage.AchieveData.ContainsKey(id)){
				achieve = achievesManage.AchieveData[id];
			}
			// With no saved progress for the id, achieve stays null and the item counts as not
			// done: the mask is on, the complete marker is off and the info text is empty.
			build.transform.Find("mask").gameObject.SetActive(achieve != null ? !achieve.Iscomplete : true);
			string icon = dataone["icon"];
			build.transform.Find("complete").gameObject.SetActive(achieve != null ? achieve.Iscomplete : false);
			string infoStr = achieve != null && achieve.Iscomplete ?
				"达成时间:" + MellaZo.ToolExent.ToString(achieve.Time,1):string.Empty;
			build.ShowContect(GameCenter.Single.LoadAchieveIcon(icon), name, desc,infoStr);
		}
	}
}
