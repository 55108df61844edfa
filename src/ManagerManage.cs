/*
 * Manages professional managers in two lists held in the save data: candidates offered in the
 * talent market and managers already hired. Init loads the Manager and Skill configs;
 * SetManagerSkillInfo then copies each manager's company, bonus type and wage from its passive
 * skill. Accounts refills the market once 7 or more game days have passed. OfficeManager moves a
 * candidate into the hired list and assigns it to a company. QuitOffice and FireManager remove a
 * hired manager. The Get*Addition methods read a hired manager's bonus for one company.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using MellaZo;
using UnityEngine;
using UnityEngine.Events;

public class ManagerManage
{
	public ManagerManage(PlayerInfo play)
	{
		this.data = new SaveDataPacket.ManagerManageData();
		this.play = play;
		this.Init();
		this.InitTalentMarket();
	}

	public ManagerManage(PlayerInfo play, SaveDataPacket.ManagerManageData data)
	{
		// Init must run before SetManagerSkillInfo below, because that method reads the configs
		// Init loads.
		this.Init();
		this.data = ((data == null) ? new SaveDataPacket.ManagerManageData() : data);
		this.play = play;
		if (this.data.Managers != null)
		{
			for (int i = 0; i < this.data.Managers.Count; i++)
			{
				this.SetManagerSkillInfo(this.data.Managers[i]);
			}
			for (int j = 0; j < this.data.TalentMarket.Count; j++)
			{
				this.SetManagerSkillInfo(this.data.TalentMarket[j]);
			}
		}
	}

	public RepeatedField<SaveDataPacket.ManagerData> talent
	{
		get
		{
			return this.data.TalentMarket;
		}
	}

	public RepeatedField<SaveDataPacket.ManagerData> managers
	{
		get
		{
			return this.data.Managers;
		}
	}

	/// <summary>
	/// Returns the same list as talent.
	/// </summary>
	private RepeatedField<SaveDataPacket.ManagerData> talentMarket
	{
		get
		{
			return this.data.TalentMarket;
		}
	}

	public int GetBuyRawMoneyAddition(string com)
	{
		return this.GetAdditionByType("1", com);
	}

	public int GetMakeSpeedAddition(string com)
	{
		return this.GetAdditionByType("2", com);
	}

	public int GetSellSpeedAddition(string com)
	{
		return this.GetAdditionByType("3", com);
	}

	public int GetAdditionByType(string type, string com)
	{
		for (int i = 0; i < this.managers.Count; i++)
		{
			// Only a manager whose assigned company matches its skill's company gives a bonus. The
			// first match found is returned, truncated to int.
			if (this.managers[i].Com == com && this.managers[i].Com == this.managers[i].Company && this.managers[i].Type == type)
			{
				return (int)this.managers[i].Value;
			}
		}
		return 0;
	}

	public SaveDataPacket.ManagerData GetManager(string id)
	{
		for (int i = 0; i < this.managers.Count; i++)
		{
			if (this.managers[i].Id == id)
			{
				return this.managers[i];
			}
		}
		return null;
	}

	public SaveDataPacket.ManagerManageData Save()
	{
		// Returns the live data object, not a copy.
		return this.data;
	}

	public void Init()
	{
		this.SkillConfig = new XmlData("Skill");
		this.ManagerConfig = new XmlData("Manager");
		this.manager_days = MyConvert.StringToInt(new XmlData("DefaultValue")["manager_days"]["value"]);
	}

	public void InitTalentMarket()
	{
		//在这里初始化刷新间隔时间
		this.data.TalentTime = ToolExent.toSaveTime(this.play.GameTime());
		this.talentMarket.Clear();
		// The count check runs again on each pass because talent grows. RandManager is only called
		// while hired plus offered managers are fewer than the config entries.
		for (int i = 0; i < 3 && this.managers.Count + this.talent.Count < this.ManagerConfig.data.Count; i++)
		{
			this.talentMarket.Add(this.RandManager());
		}
	}

	public SaveDataPacket.ManagerData RandManager()
	{
		bool isTaken = false;
		int index;
		// Draws random config rows until one whose id is neither hired nor already offered turns
		// up. isTaken is reset before each retry.
		for (;;)
		{
			index = RandomTool.GetRandom(0, this.ManagerConfig.data.Count);
			for (int i = 0; i < this.managers.Count; i++)
			{
				if (this.managers[i].Id.Equals(this.ManagerConfig.dataList[index]["id"]))
				{
					isTaken = true;
					break;
				}
			}
			for (int j = 0; j < this.talent.Count; j++)
			{
				if (this.talent[j].Id.Equals(this.ManagerConfig.dataList[index]["id"]))
				{
					isTaken = true;
					break;
				}
			}
			if (!isTaken)
			{
				break;
			}
			isTaken = false;
		}
		Dictionary<string, string> config = this.ManagerConfig.dataList[index];
		SaveDataPacket.ManagerData managerData = new SaveDataPacket.ManagerData();
		managerData.Id = config["id"];
		this.SetManagerSkillInfo(managerData);
		string[] valueRange = config["value"].Split(';');
		// The upper bound is passed plus one, unlike the item price draws.
		managerData.Value = RandomTool.GetRandom(MyConvert.StringToInt(valueRange[0]), MyConvert.StringToInt(valueRange[1]) + 1);
		managerData.LastTime = ToolExent.toSaveTime(this.play.GameTime());
		return managerData;
	}

	public void SetManagerSkillInfo(SaveDataPacket.ManagerData manager)
	{
		manager.Company = this.SkillConfig[this.ManagerConfig[manager.Id]["passive"]]["company"];
		manager.Type = this.SkillConfig[this.ManagerConfig[manager.Id]["passive"]]["type"];
		// Likeid holds the wage. OfficeManager checks it against company funds, and FireManager
		// charges it.
		manager.Likeid = MyConvert.StringToInt(this.ManagerConfig[manager.Id]["wages"]);
	}

	public void Accounts()
	{
		// A missing TalentTime counts as 7 days, so the first call always refreshes the market.
		int days = (this.data.TalentTime != null) ? (this.play.GameTime() - ToolExent.ToDateTime(this.data.TalentTime)).Days : 7;
		if (days >= 7)
		{
			this.InitTalentMarket();
			this.play.message.addMessage("人才市场更新简历", SaveDataPacket.MessageType.Manager, "21", null, new string[0]);
		}
	}

	public bool OfficeManager(SaveDataPacket.ManagerData manager, Company com)
	{
		// The checks run in order: company already staffed, funds below the wage, then charm below
		// needcharm. Each failure shows a one-button hint that closes the panel and returns false.
		if (com.manager.Id != string.Empty && com.manager.Id != null)
		{
			ObjectManage.GM.GetObject<HintPanel>().ShowHint(string.Empty, "该公司已有职业经理，不可再次雇佣", new string[]
			{
				"确定"
			}, new UnityAction[]
			{
				delegate()
				{
					ObjectManage.GM.GetObject<HintPanel>().HideView();
				}
			});
			return false;
		}
		if (com.GetAllMoney() < manager.Likeid)
		{
			ObjectManage.GM.GetObject<HintPanel>().ShowHint(string.Empty, "公司资金不足以支付工资无法雇佣", new string[]
			{
				"确定"
			}, new UnityAction[]
			{
				delegate()
				{
					ObjectManage.GM.GetObject<HintPanel>().HideView();
				}
			});
			return false;
		}
		int needCharm = MyConvert.StringToInt(this.ManagerConfig[manager.Id]["needcharm"]);
		if (needCharm > this.play.GetCharm())
		{
			ObjectManage.GM.GetObject<HintPanel>().ShowHint(string.Empty, "魅力值未达到要求", new string[]
			{
				"确定"
			}, new UnityAction[]
			{
				delegate()
				{
					ObjectManage.GM.GetObject<HintPanel>().HideView();
				}
			});
			return false;
		}
		// On success the manager moves from the offers to the hired list, and both times start at
		// the current game time.
		this.talent.Remove(manager);
		this.managers.Add(manager);
		com.SetManager(manager);
		manager.LastTime = ToolExent.toSaveTime(this.play.GameTime());
		manager.WorkTime = ToolExent.toSaveTime(this.play.GameTime());
		return true;
	}

	public void QuitOffice(SaveDataPacket.ManagerData manager)
	{
		for (int i = 0; i < this.managers.Count; i++)
		{
			if (this.managers[i].Id == manager.Id)
			{
				this.play.message.addMessage(this.ManagerConfig[manager.Id]["name"] + "因拖欠工资而离开公司", SaveDataPacket.MessageType.Manager, string.Empty, null, new string[0]);
				if (manager.Com != string.Empty && manager.Com != null)
				{
					// The company's manager is replaced with an empty record, which the staffed
					// check above treats as free.
					this.play.myPLine.GetComById(manager.Com).manager = new SaveDataPacket.ManagerData();
				}
				this.managers.RemoveAt(i);
			}
		}
	}

	public void FireManager(SaveDataPacket.ManagerData manager)
	{
		for (int i = 0; i < this.managers.Count; i++)
		{
			if (this.managers[i].Id == manager.Id)
			{
				this.play.message.addMessage("职业经理 " + this.ManagerConfig[manager.Id]["name"] + " 被解雇", SaveDataPacket.MessageType.Commpany, string.Empty, null, new string[0]);
				if (manager.Com != string.Empty && manager.Com != null)
				{
					// The company pays the wage when the manager is fired, before its manager slot
					// is cleared.
					this.play.myPLine.GetComById(manager.Com).UseMoney(manager.Likeid);
					this.play.myPLine.GetComById(manager.Com).SetManager(null);
				}
				this.managers.RemoveAt(i);
			}
		}
	}

	private PlayerInfo play;

	private int manager_days;

	private SaveDataPacket.ManagerManageData data;

	public XmlData ManagerConfig;

	public XmlData SkillConfig;
}
