/*
 * Simulates a player's company. Company wraps the saved CompanyData and values from the Company
 * and DefaultValue tables, and it owns a list of Industry objects. Each is either a ProductLine,
 * which turns stocked materials and company money into products, or a Market, which sells product
 * stock for money. On each tick OnFarem passes a time fraction to every industry, which grows a
 * fractional progress value (IndustryData.Lastplan) and acts on whole units once it passes 1.
 * AettleAccounts settles a period. Industry.SetStaffs moves staff between the company pool and an
 * industry, keeping both counts in step.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using UnityEngine;
using MellaZo;
using SaveDataPacket;
public class Company
{
    /// <summary>
    /// Saved state: money, staff, manager, type id, time and the industry data list all read and
    /// write through it, so the object Save returns is what the second constructor rebuilds a
    /// company from.
    /// </summary>
    public CompanyData companyData;
	
	/// <summary>
	/// Both fees start at 100, but Init overwrites them from the to_company and to_person entries
	/// of the DefaultValue table.
	/// </summary>
	public int intoFee = 100;
	public int outFee = 100;
	//设置和取消运行库存物品的按钮
	public bool isRefeshRaw = true;
	/// <summary>
	/// 是否免费的房间数
	/// </summary>
	public int freeRoom;
	/// <summary>
	/// 公司的工业数据
	/// </summary>
	public List<Industry> industry;
	public PlayerInfo play;
	public string name;
	public int minMoney;
	/// <summary>
	/// Price of one extra product line, read from the newline config entry and charged by
	/// BuyProductLine.
	/// </summary>
	public int newLine;
	/// <summary>
	/// 公司配置文件
	/// </summary>
	private XmlData indata;
	/// <summary>
	/// Creates a new company of the given type. typeid must be set before Init, because Init reads
	/// every per-type value from the Company table. The starting money, the room limit, the
	/// creation time and one staffed product line and market follow.
	/// </summary>
	public Company(PlayerInfo play,string typeID)
	{
		this.play = play;
		companyData = new CompanyData ();

		this.typeid = typeID;
		companyData.Staffs = new StaffInfo();
		companyData.Manager = new ManagerData ();
		Init();
		GetMoney(MyConvert.StringToInt(indata[typeID]["freemoney"]));
		//创建房间的数量
		companyData.MaxBuild = MyConvert.StringToInt (indata[typeID]["maxhouse"]);
		time = ToolExent.SaveTimeParse (play.GameTime ());
		// Assigning makenum and sellnum staff through SetStaffs subtracts them from the company
		// pool. For example, 3 and 2 leave staffs.Num at -5, which the last statement resets to 0.
		AddProductLine().SetStaffs(MyConvert.StringToInt(indata[typeid]["makenum"]));
		AddMarketIndustry().SetStaffs(MyConvert.StringToInt(indata[typeid]["sellnum"]));
		//公司建立默认为0人
		staffs.Num = 0;
	}

	/// <summary>
	/// Rebuilds a saved company. Init empties the industry list, then each saved IndustryData is
	/// wrapped in a Market or ProductLine built from it. Entries of any other type are skipped.
	/// </summary>
	public Company(CompanyData data,PlayerInfo play)
	{
		this.play = play;
		companyData = data;
		Init();

		//添加工业
		for(int i=0;i<data.Industry.Count;i++)
		{

			switch(data.Industry[i].IndutyType)
			{
			case IndustryType.Market:
				Market market =  new Market (data.Industry[i], this, play);
				industry.Add (market);
				break;
			case IndustryType.Productline:
				ProductLine productline = new ProductLine (data.Industry [i],this, play);
				industry.Add (productline);
				break;
			}

		}
	}
    /// <summary>
    /// 获取公司的金钱
    /// </summary>
    public double money 
    {
        get
        {
            return companyData.Money;
        }
        set
        {
            // Every money change, including UseMoney and GetMoney, passes through this setter,
            // which also resets the player's fixedMoney to 0.
            companyData.Money = value;
            play.fixedMoney = 0.0f;
        }
    }
    /// <summary>
    /// 增加盖楼的层数
    /// </summary>
    public void AddMaxBuildNum()
    {
		companyData.MaxBuild++;
    }
    /// <summary>
    /// 公司用钱
    /// </summary>
    /// <param name="mon">钱数</param>
    public void UseMoney(double mon)
    {
		money = money  - mon;
    }
    /// <summary>
    /// 公司赚钱
    /// </summary>
    /// <param name="mon">赚的钱数</param>
    public void GetMoney(double mon)
    {
		money = money + mon;
    }
	/// <summary>
	/// Company-wide staff pool, created on first access if the saved data has none.
	/// Industry.SetStaffs adds to or takes from it, so it can go negative until a caller resets it.
	/// </summary>
	public StaffInfo staffs 
	{
		get
		{
			if (companyData.Staffs == null) 
			{
				companyData.Staffs = new StaffInfo ();
			}
			return companyData.Staffs;
		}
		set
		{
			companyData.Staffs = value;
		}
	}
	public string typeid
	{
		get
		{
			return companyData.Typeid;
		}
		set
		{
			companyData.Typeid = value;
		}
	}
    /// <summary>
    /// 获取总共的资产
    /// </summary>
    public double GetAllMoney()
    {
       return money;
    }
    /// <summary>
    /// 获取公司的最大房间数
    /// </summary>
    public int GetBuildMaxNum()
    {
        return companyData.MaxBuild ;
    }
    /// <summary>
    /// 公司所有的工业时间更新
    /// </summary>
    public void OnFarem(float timeRate)
    {
		for(int i=0;i<industry.Count;i++)
		{
			// The same time fraction goes to every industry, and each scales it by its own
			// per-unit rate.
			industry[i].OnFarem(timeRate);
		}
    }
	public SaveTime time 
	{
		get
		{
			return companyData.Time;
		}
		set
		{
			companyData.Time = value;
		}
	}
	public ManagerData manager
	{
		get
		{
			return companyData.Manager;
		}
		set
		{
			companyData.Manager = value;
		}
	}
	/// <summary>
	/// 设置仓库管理员工的数量
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetStaffs(int num)
	{
		staffs.Num = num;
	}
	public CompanyData Save()
	{
		return companyData;
	}
	/// <summary>
	/// Reloads config-derived values and empties the industry list, so calling it on a live company
	/// drops its Industry objects while companyData.Industry keeps its entries. typeid must already
	/// be set. The display name is the type's name plus a fixed suffix.
	/// </summary>
	public void Init()
	{
		XmlData defaultValue = new XmlData ("DefaultValue");
		intoFee = MyConvert.StringToInt(defaultValue["to_company"]["value"]);
		outFee = MyConvert.StringToInt(defaultValue["to_person"]["value"]);
		indata = new XmlData ("Company");
		industry = new List<Industry> ();
		// AettleAccounts pays every staff member, market staff included, at this makewages rate.
		staffs.Wages = MyConvert.StringToInt(indata[typeid]["makewages"]);
		freeRoom = MyConvert.StringToInt (indata [typeid] ["freeroom"]);
		newLine = MyConvert.StringToInt (indata [typeid] ["newline"]);
		minMoney = MyConvert.StringToInt (indata [typeid] ["minmoney"]);
		name = indata [typeid] ["name"] +"公司";
	}
	/// <summary>
	/// 设置管理员，有管理人员填入，没有则为null
	/// </summary>
	/// <param name="man">Man.</param>
	public void SetManager(ManagerData man)
	{
		// Null is replaced by an empty ManagerData rather than stored, so later reads of manager
		// and manager.Id never see a null manager.
		if (man != null) {
			companyData.Manager = man;
			man.Com = typeid;
		} else {
			companyData.Manager = new ManagerData ();
		}

		// Each industry recomputes its work rate once the manager has changed.
		for(int i=0;i<industry.Count;i++)
		{
			industry [i].SetStaffsWorkNum ();
		}
	}
	/// <summary>
	/// 获取公司可分配员工的数量
	/// </summary>
	/// <returns>The can place.</returns>
	public int GetCanStaffs()
	{
		// Assignable staff is the type's free room count plus what the player's buildings provide
		// for this company type.
		return freeRoom + play.buildManage.GetCanStaff (typeid);
	}
	/// <summary>
	/// 添加市场模块
	/// </summary>
	Market AddMarketIndustry()
	{
		Market mar = new Market (typeid,this,play);
		mar.com = this;
		// The market is registered twice: the object goes in industry for ticking and its data in
		// companyData.Industry for saving, so both lists grow together.
		industry.Add (mar);
		companyData.Industry.Add (mar.GetData ());
		return mar;
	}
	/// <summary>
	/// 添加生产线
	/// </summary>
	ProductLine AddProductLine()
	{
		// The cap counts every industry entry, markets included, so alongside the single market
		// made by the first constructor a company holds at most three product lines. Null tells
		// callers that nothing was added.
		if (companyData.Industry.Count >= 4) {
			return null;
		}
		ProductLine pl = new ProductLine(typeid,this, play);
		pl.com = this;
		industry.Add (pl);
		companyData.Industry.Add (pl.GetData ());
		return pl;
	}

	/// <summary>
	/// Asks for confirmation first. On confirm it checks money against newLine, then charges and
	/// calls OnComplete only if AddProductLine succeeded, so at the cap nothing is charged and
	/// OnComplete is not called.
	/// </summary>
	public void BuyProductLine(UnityEngine.Events.UnityAction OnComplete)
	{
		ObjectManage.GM.GetObject<HintPanel> ().ShowHint ("提示","是否消耗公司资金 "+newLine+" 增加一条生产线",new string[]{"取消","确定"},new UnityEngine.Events.UnityAction[]{()=>{ObjectManage.GM.GetObject<HintPanel> ().HideView();},()=>{
				ObjectManage.GM.GetObject<HintPanel> ().HideView();
				if(GetAllMoney()<newLine)
				{
					ObjectManage.GM.GetObject<HintPanel> ().ShowHint ("提示","公司资金不足",new string[]{"确定"},new UnityEngine.Events.UnityAction[]{()=>{ObjectManage.GM.GetObject<HintPanel> ().HideView();}});
				}else if(AddProductLine() != null)
				{
					UseMoney(newLine);
					OnComplete();
				}
			}});
	}
	/// <summary>
	/// 公司破产
	/// </summary>
	public void GoBroke()
	{
		// Bankruptcy sets money to 0 and removes all staff. It also clears from the player's
		// packet every item listed as this type's materials and products, and dismisses the
		// manager.
		money = 0;
		//生产线和商业的工人离开
		for(int i=0;i<industry.Count;i++)
		{
			// SetStaffs(0) pushes each industry's staff back into the pool, which the next step
			// clears.
			industry [i].SetStaffs (0);
		}
		//所有工人离开
		staffs.Num = 0;
		//删除公司原料
		string[] raw = indata[typeid]["material"].Split(';');
		for(int i=0;i<raw.Length;i++)
		{
			play.packet.ClearItem (raw[i]);
		}
		List<string> pro = play.SatManage.products [typeid];
		//删除公司产出
		for(int i=0;i<pro.Count;i++)
		{
			play.packet.ClearItem (pro [i]);
		}
		//管理人员的解雇
		play.managers.QuitOffice (manager);
	}
	/// <summary>
	/// 出售一个工人
	/// </summary>
	/// <param name="num">需要减去的数量</param>
	/// <param name="canNum">可用的数量</param>
	public void SetStaffLeave(int num,int canNum)
	{
		//这个工厂不可用的数量
		int noUse = num - canNum;
		//可用的员工数量小于减去的数量,遍历产品线和市场，减去人数
		if (staffs.Num < noUse) {
			// Removes num - canNum staff, drawing on the pool first and then on industries in list
			// order. Example: num 10 and canNum 4 give 6. With 2 in the pool, 4 remain: an
			// industry with 3 goes to 0 leaving 1, and the next one with 5 drops to 4.
			noUse -= staffs.Num;
			for (int i = 0; i < industry.Count; i++) 
			{
				int last = industry [i].GetData ().Staffs.Num - noUse;
				if (last < 0) {
					noUse = -last;
					industry [i].SetStaffs (0);
				} else
				{
					industry [i].SetStaffs (last);
					break;
				}
			}
			// Each SetStaffs call above adds the removed staff back into the pool, so the pool is
			// zeroed last to cancel that.
			staffs.Num = 0;
		} 
		//可用员工工多余员工
		else {
			staffs.Num -= noUse;
		}
	}
	/// <summary>
	/// 公司结算
	/// </summary>
	public void AettleAccounts()
	{
		// 判断公司是否破产
		if (GetAllMoney () < 0 ) 
		{
			// A company already below zero goes bankrupt and the player is notified instead.
			// Neither industries nor wages are processed this period.
			GoBroke ();
			//破产了,生产线工人、仓库的工人全部离开
			play.message.addMessage (string.Format(play.message.GetMessageBuyID ("5").Replace('\n',' '),indata[typeid]["name"]),MessageType.Commpany,"5",()=>{},indata[typeid]["name"]);
			return;
		}
		// Each industry drops a completed unit from its progress and recomputes its rate.
		for (int i = 0; i < industry.Count; i++) {
			industry [i].AettleAccounts ();
		}

		//计算工资
		float salary = staffs.Wages * GetAllStaff ();
		//管理人员的薪资减去
		salary += manager.Likeid;
		// Salary is the company Wages rate times all staff (pool plus industries) plus the
		// manager's Likeid. For example, 10 × 12 + 50 = 170.
		UseMoney (salary);
		//公司的钱少于缺少必要最少维持金钱
		if (money < 0) 
		{
			// Going negative here only sends a warning; the bankruptcy check at the start of the
			// next settlement acts on it.
			play.message.addMessage (string.Format (play.message.messageConfig["9"]["desc"],indata [typeid] ["name"]), MessageType.Commpany, "9", () => {
			}, indata [typeid] ["name"]);
		}
	}
	/// <summary>
	/// 获取公司所有的员工数量
	/// </summary>
	/// <returns>The all staff.</returns>
	public int GetAllStaff()
	{
		int num=0;
		for(int i=0;i<industry.Count;i++)
		{
			num += industry [i].GetData ().Staffs.Num;
		}
		return num + staffs.Num;
	}
	public int GetAllWage()
	{
		// Uses the same staff rate as AettleAccounts but leaves out the manager's Likeid.
		return GetAllStaff () * staffs.Wages;
	}
}
/// <summary>
/// 工业的抽象类
/// </summary>
public abstract class Industry
{
    /// <summary>
    /// 公司指针
    /// </summary>
    public Company com;
    /// <summary>
    /// 工业的数据
    /// </summary>
    protected IndustryData data;
    public PlayerInfo player;
    /// <summary>
    /// 子类初始化函数
    /// </summary>
    public abstract void InitSelf();
    /// <summary>
    /// Recomputes the per-time rate from staff count and speed. Subclasses call it after staff,
    /// product or settlement changes.
    /// </summary>
    public abstract void SetStaffsWorkNum();
	/// <summary>
	/// Returns that rate truncated to an int.
	/// </summary>
	public abstract int GetStaffsMakeNum ();
    /// <summary>
    /// 产品设置
    /// </summary>
    /// <param name="data"></param>
    /// <param name="player"></param>
    public Industry (IndustryData data,PlayerInfo player = null)
    {
        // A missing player falls back to the global PlayerInfo object.
        if (player == null)
        {
            player = ObjectManage.GM.GetObject<PlayerInfo>();
        }
        this.player = player;
        this.data = data;
    }
    /// <summary>
    /// 公司建立不带产品的工业
    /// </summary>
    /// <param name="player"></param>
    public Industry(PlayerInfo player = null)
    {
        if (player == null)
        {
            player = ObjectManage.GM.GetObject<PlayerInfo>();
        }
        this.player = player;
        // A fresh industry starts with no staff, zero progress and the current game time as
        // StartTime, which Market.GetTodayNum counts days from.
        data = new IndustryData();
        data.Staffs = new StaffInfo ();
        data.StartTime = ToolExent.toSaveTime(player.GameTime());
        data.Lastplan = 0;
    }
    /// <summary>
    /// 获取产品的id
    /// </summary>
    public string productId
    {
        get
        {
            return data.Proudctid;
        }
        protected set
        {
            data.Proudctid = value;
        }
    }
    /// <summary>
    /// 设置工业的工人
    /// </summary>
    /// <param name="num"></param>
    public virtual void SetStaffs(int num)
    {
		//设置此工厂的工人数
		com.staffs.Num += data.Staffs.Num-num;
        // Moves the difference to or from the company pool: going from 3 to 5 staff takes 2 from
        // the pool, and going to 0 returns all 3. com must be set before this runs.
        data.Staffs.Num = num;
    }
    /// <summary>
    /// 设置产品的id
    /// </summary>
    /// <param name="id"></param>
    public virtual void SetProductId(string id)
    {
        productId = id;
    }
    /// <summary>
    /// 结算
    /// </summary>
    public virtual void AettleAccounts()
    {
        //如果生产计划超过1
        if (data.Lastplan >= 1)
        {
            //计划减去1 变为百分比
            data.Lastplan = -(1 - data.Lastplan);
        }
    }
    /// <summary>
    /// 拥有进度控制
    /// </summary>
	/// <param name="nowPlan">Time rate.</param>
    public virtual void OnFarem(float nowPlan)
    { 
    }

	/// <summary>
	/// 获取该工业的数据
	/// </summary>
	/// <returns>The data.</returns>
    public virtual IndustryData GetData ()
	{
		return data;
	}
}
/// <summary>
/// 生产线类工业
/// </summary>
public class ProductLine : Industry
{
    /// <summary>
    /// Per-staff rate from the product's makespeed entry; makeNum is this times the speed addition
    /// times staff count.
    /// </summary>
    public float makeSpeed;
    /// <summary>
    /// 生产所需物品
    /// </summary>
    public MakeNeedItem[] needitem;
    /// <summary>
    /// 生产一个消耗的资金
    /// </summary>
    private float makeCost;
    private float num;
    private float makeNum;
    private float lastNum;
    /// <summary>
    /// getNum adds up the units ProductNum has produced until GetProductNum clears it.
    /// </summary>
    private float getNum;
    /// <summary>
    /// 是否正在工作,这次循环是否有使用原料
    /// </summary>
    public bool iswork;
	/// <summary>
	/// Item table kept for JudgeCanMakeNum's buyprice lookups; InitSelf loads it.
	/// </summary>
	private XmlData itemConfig;
    /// <summary>
    /// 原始新建生产线的构造函数
    /// </summary>
    /// <param name="typeid">公司类型Id</param>
    /// <param name="com">公司指针</param>
    /// <param name="player">用户指针</param>
	public ProductLine(string typeid,Company com,PlayerInfo player = null) :base(player)
	{

        this.com = com;
        // Typeid must be set before SetProductId, whose rate uses additions keyed by it. The
        // default product is the first in the type's product list.
        data.Typeid = typeid;
        data.IndutyType = IndustryType.Productline;
        XmlData companyConfig = new XmlData("Company");
        //通过类型id获取默认的生产的产品
        SetProductId(companyConfig[typeid]["product"].Split(';')[0]);
        InitSelf();
	}
    /// <summary>
    /// Rebuilds from saved data, reusing its saved product id.
    /// </summary>
    public ProductLine(IndustryData data,Company com,PlayerInfo player = null):base(data,player)
	{
        this.com = com;
        data.IndutyType = IndustryType.Productline;
        SetProductId(data.Proudctid);

        InitSelf();
    }
	/// <summary>
	/// 获取工人数量
	/// </summary>
	/// <returns>The staff number.</returns>
	public int GetStaffNum()
	{
		return data.Staffs.Num;
	}
	public override void InitSelf()
	{
		itemConfig = new XmlData("Item");
		XmlData comConfig = new XmlData ("Company");
		string[] need = itemConfig[productId]["makeneed"].Split(';');
		makeCost = MyConvert.StringToFloat(itemConfig[productId]["makecost"]);
		makeSpeed = MyConvert.StringToFloat(itemConfig[productId]["makespeed"]);
		// Line wages come from the company type's makewages entry.
		data.Staffs.Wages = MyConvert.StringToInt(comConfig[data.Typeid]["makewages"]);
		SetStaffsWorkNum ();
	}
	public override void SetStaffs(int num)
	{
		base.SetStaffs (num);
		SetStaffsWorkNum ();
	}
    /// <summary>
    /// makeneed is a semicolon list of id|count pairs, each becoming one MakeNeedItem. Speed, cost
    /// and rate are then refreshed for the new product.
    /// </summary>
    public override void SetProductId(string productid)
    {
        base.SetProductId(productid);
        XmlData productConfig = new XmlData("Item");
        string[] need = productConfig[productId]["makeneed"].Split(';');
        needitem = new MakeNeedItem[need.Length];
        //解析造物所需物品
        makeSpeed = MyConvert.StringToFloat(productConfig[productId]["makespeed"]);
        makeCost = MyConvert.StringToFloat(productConfig[productId]["makecost"]);
        for (int i = 0; i < need.Length; i++)
        {
            needitem[i] = new MakeNeedItem();
            needitem[i].Id = need[i].Split('|')[0];
            needitem[i].Num = MyConvert.StringToInt(need[i].Split('|')[1]);
        }
        SetStaffsWorkNum();
    }
    /// <summary>
    /// 更新生产计划到最新时间
    /// </summary>
    public override void OnFarem(float nowPlan)
    {
		// With no staff or zero speed, progress is reset to 0 rather than kept.
		if (makeNum <= 0) 
		{
			base.OnFarem (nowPlan);
            data.Lastplan = 0;
            iswork = false;
            return;
		}
        //计算每秒生产进度的值
        float rate = nowPlan;
        //计算这一次增加的生产进度
		float plan = rate*makeNum;
        //取正整数部分的量生产
		int make = (int)Math.Floor(plan+data.Lastplan);
		if (make == 0) {
			make = 1;
		}
        //除去生产库存的原料，剩余可以生产的数据
        int num = JudgeCanMakeNum(make, player.setting.IsAuto||com.manager.Id != string.Empty && com.manager.Id != null);
        // When nothing can be made, progress is left unchanged and resumes later.
        if (num == 0) {
			base.OnFarem (nowPlan);
            iswork = false;
            return;
        }
		data.Lastplan = data.Lastplan+plan;
		iswork = true;
		// Example: makeNum 2 and nowPlan 0.3 give plan 0.6. With 0.7 carried, make is 1 and
		// progress becomes 1.3, so num units are produced and 0.3 carries over. Progress of
		// exactly 1 waits for the next tick.
		if (data.Lastplan > 1) 
		{
			ProductNum (num);
			data.Lastplan -= Mathf.Floor (data.Lastplan);
		}
		base.OnFarem (nowPlan);
    }
    /// <summary>
    /// 判断除去库存原料所剩剩余的可生产数量
    /// </summary>
    /// <param name="value">生产数量</param>
    /// <param name="isHaveManager">是否存在管理所需</param>
    /// <returns>是否原料足够</returns>
    public int JudgeCanMakeNum(int value, bool isHaveManager)
    {
        //取最小的生产数量
        float need = 0;
        for (int i = 0; i < needitem.Length; i++)
        {
			// Without auto buying, each material caps value at its stock divided by its per-unit
			// need.
			if(!isHaveManager)
			{
				need = player.packet.getNum(needitem[i].Id) / needitem[i].Num;
				if (value > need)
				{
					value = (int)need;
				}

			}else
			{
				// A buyprice of -1 marks a material that cannot be bought, so only stock limits
				// it.
				if (itemConfig[needitem[i].Id]["buyprice"] == "-1") 
				{
					need = player.packet.getNum(needitem[i].Id) / needitem[i].Num;
					if (value > need)
					{
						value = (int)need;
					}
				}
				else
				{
					// Buyable materials are topped up to value × need at the player's price for
					// this company. For example, value 3, need 2 and stock 4 buy 2. If the cost
					// exceeds company money the call returns 0, but materials bought earlier in
					// the loop stay bought and paid for.
					float numItemN = player.packet.getNum(needitem[i].Id);
					//比较生产数量最小值
					if (numItemN < value * needitem[i].Num)
					{
						//补充每一个原料的数量，要比较公司购买物品需要的消耗
						float cost = player.GetItemBuyPrice(needitem[i].Id,com.typeid)*(value * needitem[i].Num-numItemN);
						if(cost > com.GetAllMoney())
						{
							return 0;
						}else
						{
							player.packet.AddItem(needitem[i].Id,(value * needitem[i].Num-numItemN));
							com.UseMoney (cost);
						}
					}
				}

			}

           
        }
        //计算按照资产最大生立场的数量
        need = MoneyCanMake();
        if (value > need)
        {
            value = (int)need;
        }
        return value;
    }
    /// <summary>
    /// 生产进度
    /// </summary>
    public float GetNowProductPanel()
    {
        return data.Lastplan;
    }
    /// <summary>
    /// 获取一次生产的物品数量
    /// </summary>
    public int GetProductNum()
    {
		// takeNum is floor(num + lastNum - getNum). Materials are taken at takeNum × per-unit need
		// × the cost addition. Afterwards num keeps the remainder and getNum is cleared.
		int takeNum = Mathf.FloorToInt (num + lastNum - getNum);

        string need = "  已取:"+getNum+"  消耗:";
        for (int i = 0; i < needitem.Length; i++)
		{
			needitem[i].Use = takeNum * needitem[i].Num * player.GetMakeCostAddition (productId,data.Typeid);
			player.packet.UseItem(needitem[i].Id, needitem[i].Use);
            need += "--" + needitem[i].Id +":"+needitem[i].Use+"个";
        }
		float cost = takeNum * makeCost * player.GetMakeCostAddition (productId,data.Typeid);

        //生产强制立即取走要计算清零
		num = num + lastNum - getNum - takeNum;
		getNum = 0;
        return takeNum;
    }
    /// <summary>
    /// 用户取走物品生产
    /// </summary>
	public void ProductNum(int gnum,bool isNeedRaw = false)
    {
        // Uses gnum × need of each material, not scaled by the cost addition. It charges gnum ×
        // makeCost × the addition to the company, adds gnum products to the packet and adds gnum
        // to getNum.
        for (int i = 0; i < needitem.Length; i++)
		{
			needitem[i].Use = gnum * needitem[i].Num;
			player.packet.UseItem(needitem[i].Id, needitem[i].Use);
        }
		float cost = gnum * makeCost * player.GetMakeCostAddition (productId,data.Typeid);
        com.UseMoney(cost);
		player.packet.AddItem(productId,gnum);

		getNum += gnum;
    }
    /// <summary>
    /// 计算仓库中剩余原料可生产物品的数量
    /// </summary>
    /// <returns>可生产数量</returns>
    public int CanProductNum()
    {
        // Applies the same limits as JudgeCanMakeNum without buying anything: the smaller of the
        // money cap and every material's stock cap, clamped at 0 and floored.
        float result = MoneyCanMake();
        float need = 0;
        for (int i = 0; i < needitem.Length; i++)
        {
            need = player.packet.getNum(needitem[i].Id) / needitem[i].Num;
            if (result > need)
            {
                result = need;
            }
        }
        if (result < 0)
        {
            result = 0;
        }
        return (int)Math.Floor(result);
    }
    /// <summary>
    /// 计算钱最大生产数
    /// </summary>
    public float MoneyCanMake()
    {
        // A non-positive makeCost means money never limits production, which is signalled by
        // int.MaxValue.
        if (makeCost <= 0)
        {
            return int.MaxValue;
        }
        else
        {
            if (com.money <= 0)
            {
                return 0;
            }
            else
            {
				// Example: money 100, makeCost 4 and addition 1.25 give 100 / 5 = 20 units.
				return (float)com.money / (makeCost * player.GetMakeCostAddition (productId,data.Typeid));
            }
        }
    }
    public override void SetStaffsWorkNum()
    {
		makeNum = makeSpeed * player.GetMakeSpeedAddition (productId,data.Typeid)* data.Staffs.Num;
    }
	public override int GetStaffsMakeNum ()
	{
		return (int)makeNum;
	}
	public override void AettleAccounts ()
	{
		// The base step subtracts one completed unit when Lastplan is at least 1, so 1.3 becomes
		// 0.3. The rate is then refreshed.
		base.AettleAccounts ();
		SetStaffsWorkNum ();
	}
}
/// <summary>
/// 市场
/// </summary>
public class Market:Industry
{
	/// <summary>
	/// 出售的速度
	/// </summary>
	public float sellSpeed;
	/// <summary>
	/// Units sold per unit of time: sellSpeed × the market sell speed addition × staff.
	/// </summary>
	public float sellNum;
	public Market(IndustryData data,Company com,PlayerInfo player = null):base(data,player)
    {
        this.com = com;
        InitSelf();
    }
	public Market(string typeid,Company com,PlayerInfo player = null):base(player)
    {
        this.com = com;
        data.Typeid = typeid;
        XmlData companyConfig = new XmlData("Company");
        // A new market sells the type's first listed product, the same default as a new
        // ProductLine.
        SetProductId(companyConfig[typeid]["product"].Split(';')[0]);
        InitSelf();
    }
    public override void SetProductId(string id)
    {
        base.SetProductId(id);
        XmlData itemConfig = new XmlData("Item");
        sellSpeed = MyConvert.StringToInt(itemConfig[productId]["sellspeed"]);
        SetStaffsWorkNum();
    }
    public override void InitSelf()
    {
        if (player == null)
        {
            player = ObjectManage.GM.GetObject<PlayerInfo>();
        }
        data.IndutyType = IndustryType.Market;

        XmlData companyConfig = new XmlData("Company");
        XmlData itemConfig = new XmlData("Item");
		// Market staff wages use the type's sellwages entry.
		data.Staffs.Wages = MyConvert.StringToInt (companyConfig [data.Typeid] ["sellwages"]);
		// Speed is re-read only when a product id is set; otherwise sellSpeed and sellNum keep
		// their previous values.
		if (productId != null) {
			sellSpeed = MyConvert.StringToInt (itemConfig [productId] ["sellspeed"]);
			SetStaffsWorkNum ();
		}
    }
	public override void SetStaffs(int num)
	{
		base.SetStaffs (num);
		SetStaffsWorkNum ();
	}
    public override void SetStaffsWorkNum()
    {
		sellNum =  sellSpeed * player.GetMarketSellSpeedAddition (productId,com.typeid) * data.Staffs.Num;
    }
	public override int GetStaffsMakeNum ()
	{
		return (int)sellNum;
	}
	public override void OnFarem(float nowPlan)
	{
        // No progress builds up while the market has no stock or no sell rate.
        if (player.packet.getNum(productId) == 0) 
		{
			base.OnFarem (nowPlan);
			return;
		}
        //每秒出售的量
        float rate = nowPlan;
		if (sellNum <= 0) 
		{
			base.OnFarem (nowPlan);
			return;
		}
		//计算这一次出售的物品
		float sell = rate*sellNum;
		data.Lastplan = data.Lastplan+sell;
		// Example: sellNum 3 and nowPlan 0.5 add 1.5. With 0.2 carried, progress is 1.7, so one
		// unit is sold and 0.7 carries over.
		if (data.Lastplan > 1) 
		{
			//卖空全部
			int num = (int)Mathf.Floor (data.Lastplan);
			// When UseItem for num units returns false, whatever stock remains is sold at the same
			// price instead. In both cases num is taken off the progress.
			if (player.packet.UseItem (productId, num)) 
			{
				float add = player.GetItemSellPrice (productId,com.typeid) * num;
				com.GetMoney (add);
			}
			//变卖一部分
			else
			{
				float allNum = player.packet.getNum (productId);
				player.packet.UseItem (productId, allNum);
				float add = player.GetItemSellPrice (productId,com.typeid) * allNum;
				com.GetMoney (add);
			}
			data.Lastplan -= num;
		}	
	}
    /// <summary>
    /// 离线获取这天卖的数量
    /// </summary>
	public void GetTodayNum()
    {
		float price = player.GetItemSellPrice(productId,com.typeid);
		// Counts the days since StartTime plus one, so 2 elapsed days give 3. The amount is days ×
		// sellSpeed × the addition, not scaled by staff, and is capped at current stock.
		int sellDay = (player.GameTime() - ToolExent.ToDateTime(data.StartTime)).Days+1;
		float sellNum = sellDay * sellSpeed*player.GetMarketSellSpeedAddition (productId,com.typeid);
        //减去库存的
        if (player.packet.getNum(productId) < sellNum)
        {
            sellNum = player.packet.getNum(productId);
        }
		Debug.Log ("出售:speed:" + sellSpeed + ":" + sellNum);
        player.packet.UseItem(productId,sellNum);
        float money = price * sellNum;
		com.GetMoney(money);
		// StartTime moves on one day per call.
		data.StartTime.Day ++;
    }
	public override void AettleAccounts ()
	{
		base.AettleAccounts ();
		SetStaffsWorkNum ();
	}
}
