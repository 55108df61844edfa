/*
 * Tracks property purchases for the player's companies: a weekly rotating list of four houses for
 * sale, the houses already bought, and a daily price index that scales every purchase and sale.
 * House ids index into the "House" config table, while city and road are stored as indexes into
 * semicolon lists read from "DefaultValue". LoadConfig must run before any house is generated,
 * because InitBuild and InitShowBuild read the address arrays, houseInfo and the price range.
 * Purchases check the owning company's branch cap and funds through PlayerInfo.myPLine, and sales
 * pay the company back minus houseFee percent.
 */
using System;
using System.Collections.Generic;
using MellaZo;
using SaveDataPacket;
using UnityEngine.Events;

public class BulidManage
{
    /// <summary>
    /// Persisted state: TodayFee (price index), ShowID (houses on offer), BuyID (houses owned) and
    /// Time (when the offer list was last rotated); Save returns this same object.
    /// </summary>
    private BuildManageData buildData;

    #region 事件

    /// <summary>
    /// Raised after a purchase with the total number of owned houses across all companies.
    /// </summary>
    public Action<int> OnJudgeBuildNum;

    /// <summary>
    /// Raised after a purchase with the room count of only the house just bought.
    /// </summary>
    public Action<int> OnJudgeBuildRoomNum;

    #endregion

    public string[] addressCity;
    public string[] addressRoad;
    public int addressMaxNum;
    public XmlData houseData;

    public int canBuyNum;
    private int max_range;
    private int min_range;
    public int houseFee;
    private PlayerInfo play;
    public Dictionary<string, string>[] houseInfo;

    /// <summary>
    /// A new game starts the price index at 100, so the first prices equal the configured price
    /// plus the first random drift. InitShowBuild reads only config fields, so it can run before
    /// play is assigned.
    /// </summary>
    public BulidManage(PlayerInfo play)
    {
        buildData = new BuildManageData();
        buildData.TodayFee = 100;
        LoadConfig();
        InitShowBuild(play.GameTime());
        this.play = play;
    }
    /// <summary>
    /// Restores from saved data and takes the player from ObjectManage.GM; PlayerInfo.InitPlayinfo
    /// registers itself there before building this object.
    /// </summary>
    public BulidManage(BuildManageData data)
    {
        buildData = data;
        LoadConfig();
        play = ObjectManage.GM.GetObject<PlayerInfo>();
    }


    public BuildManageData GetBuildData()
    {
        return buildData;
    }

    public BuildManageData Save()
    {
        return buildData;
    }

    /// <summary>
    /// True when any owned house has a null or empty Com, meaning it is not assigned to a company.
    /// </summary>
    public bool isHaveNoComBuild()
    {
        for (int i = 0; i < buildData.BuyID.Count; i++)
        {
            if (buildData.BuyID[i].Com == null || buildData.BuyID[i].Com == string.Empty)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives the company house "1000" with a random address, added straight to BuyID without price
    /// or cap checks.
    /// </summary>
    public void InitDefault(string com)
    {
        var build = InitBuild("1000");
        build.Com = com;
        buildData.BuyID.Add(build);
    }

    /// <summary>
    /// Sums the configured "room" value of every house owned by com; for example, two houses with 4
    /// and 6 rooms give 10.
    /// </summary>
    public int GetCanStaff(string com)
    {
        int num = 0;
        for (int i = 0; i < buildData.BuyID.Count; i++)
        {
            if (buildData.BuyID[i].Com == com)
            {
                num += houseData[buildData.BuyID[i].Id]["room"].StringToInt();
            }
        }
        return num;
    }

    /// <summary>
    /// The offer list is rerolled only if one item "301" can be consumed; otherwise nothing happens
    /// and no hint is shown. The com argument is not used.
    /// </summary>
    public void RefeshBuild(string com)
    {
        if (play.collect.UseItem("301", 1))
        {
            InitShowBuild(play.GameTime());
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "刷新成功", new string[] { "确定" }, new UnityAction[] {
             ()=>{
             ObjectManage.GM.GetObject<HintPanel>().HideView();
         }});
        }
    }

    /// <summary>
    /// A missing Time counts as 7 days, so the first call always rotates the offers. Once 7 or more
    /// game days have passed, a message is posted, Time is set to now, and the offers are rerolled.
    /// </summary>
    public void Account(DateTime time)
    {
        int days = buildData.Time != null ? (play.GameTime() - buildData.Time.ToDateTime()).Days : 7;
        if (days >= 7)
        {
            play.message.addMessage("新的楼盘开售了", SaveDataPacket.MessageType.House, "3");
            buildData.Time = ObjectManage.GM.GetObject<PlayerInfo>().GameTime().SaveTimeParse();
            InitShowBuild(time);
        }
    }

    /// <summary>
    /// Each call shifts TodayFee by a random amount from the configured range, so the index drifts
    /// cumulatively across rotations. It then replaces ShowID with four freshly generated unsold
    /// houses. Nothing prevents the same house id from being picked twice.
    /// </summary>
    public void InitShowBuild(DateTime time)
    {
        buildData.TodayFee += RandomTool.GetRandom(min_range, max_range);//每日价格浮动
        buildData.ShowID.Clear();
        for (int i = 0; i < 4; i++)
        {
            int random = RandomTool.GetRandom(0, houseInfo.Length);//随机楼
            var data = InitBuild(houseInfo[random]["id"]);
            data.IsSell = false;
            buildData.ShowID.Add(data);
        }
    }

    /// <summary>
    /// City and Road are random indexes into the address arrays, and HouseNum is a random number
    /// starting at 1.
    /// </summary>
    public BuildData InitBuild(string id)
    {
        return new BuildData
        {
            Id = id,
            City = RandomTool.GetRandom(0, addressCity.Length),
            Road = RandomTool.GetRandom(0, addressRoad.Length),
            HouseNum = RandomTool.GetRandom(1, addressMaxNum),
        };
    }

    /// <summary>
    /// Checks run in this order: the company's branch cap, whether the house is still on offer and
    /// unsold, and then funds. The cost is price × 0.01 × TodayFee, so a house priced 5000 costs
    /// 5000 at index 100 and 6000 at index 120. The bought house stays in ShowID with IsSell set,
    /// which blocks buying it again.
    /// </summary>
    public void BuyBuildData(BuildData buid, string comid = "")
    {
        if (GetComBuildNum(comid) >= play.myPLine.GetComById(comid).GetBuildMaxNum())
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "该公司分店已达上限，无法购买", new string[] { "确定" }, new UnityAction[] {
                ()=>{
                ObjectManage.GM.GetObject<HintPanel>().HideView();
            }});
            return;
        }
        if (!buildData.ShowID.Contains(buid) || buid.IsSell)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "该房已售出，不可购买", new string[] { "确定" }, new UnityAction[] {
              ()=>{
              ObjectManage.GM.GetObject<HintPanel>().HideView();
          }});
            return;
        }
        int price = MyConvert.StringToInt(houseData[buid.Id]["price"]);
        Company company = play.myPLine.GetComById(comid);
        if (company.GetAllMoney() < (price * 0.01f) * buildData.TodayFee)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "公司资金不足无法购买", new string[] { "确定" }, new UnityAction[] {
              ()=>{
              ObjectManage.GM.GetObject<HintPanel>().HideView();
          }});
            return;
        }
        company.UseMoney((price * 0.01f) * buildData.TodayFee);
        buildData.BuyID.Add(buid);
        buid.Com = comid;
        buid.IsSell = true;
        if (OnJudgeBuildNum != null)
        {
            OnJudgeBuildNum(buildData.BuyID.Count);
        }
        if (OnJudgeBuildRoomNum != null)
        {
            OnJudgeBuildRoomNum(houseData[buid.Id]["room"].StringToInt());
        }
    }

    /// <summary>
    /// The refund is the current cost less houseFee percent: price 5000, index 100 and houseFee 10
    /// give 5000 × 0.9 = 4500. Houses not in BuyID are ignored.
    /// </summary>
    public void SellBuildData(BuildData build)
    {
        int price = MyConvert.StringToInt(houseData[build.Id]["price"]);
        if (buildData.BuyID.Contains(build))
        {
            string com = build.Com;
            buildData.BuyID.Remove(build);
            play.myPLine.GetComById(com).GetMoney((price * 0.01f) * buildData.TodayFee * 0.01f * (100 - houseFee));
        }
    }

    /// <summary>
    /// house_range holds "min;max" for the daily drift. houseInfo copies the House table's rows so
    /// that InitShowBuild can pick one by random index.
    /// </summary>
    public void LoadConfig()
    {
        XmlData dv = new XmlData("DefaultValue");
        addressCity = dv["address_city"]["value"].Split(';');
        addressRoad = dv["address_road"]["value"].Split(';');
        XmlData house = new XmlData("House");
        houseInfo = new Dictionary<string, string>[house.data.Count];
        house.data.Values.CopyTo(houseInfo, 0);
        houseData = house;
        addressMaxNum = MyConvert.StringToInt(dv["address_maxnum"]["value"]);
        canBuyNum = MyConvert.StringToInt(dv["max_house"]["value"]);
        string[] houseRange = dv["house_range"]["value"].Split(';');
        min_range = MyConvert.StringToInt(houseRange[0]);
        max_range = MyConvert.StringToInt(houseRange[1]);
        houseFee = MyConvert.StringToInt(dv["house_fee"]["value"]);
    }

    /// <summary>
    /// Builds the address by indexing the stored city and road positions, so a house with City 0
    /// and Road 2 uses the first city, the third road and its number followed by "号".
    /// </summary>
    public string GetAddressString(BuildData build)
    {
        return addressCity[build.City] + addressRoad[build.Road] + build.HouseNum + "号";
    }

    /// <summary>
    /// An empty com clears the assignment with no cap check. Otherwise the house is assigned only
    /// while the company owns fewer houses than its GetBuildMaxNum, and a hint is shown instead
    /// when it is at the cap.
    /// </summary>
    public void SetBuildCom(BuildData build, string com)
    {
        if (com != string.Empty)
        {
            int max = play.myPLine.GetComById(com).GetBuildMaxNum();
            int comnum = GetComBuildNum(com);
            if (max > comnum)
            {
                build.Com = com;
            }
            else
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "该公司购房次数已经达上限", new string[] { "确定" }, new UnityAction[] {
                    ()=>{
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }})
                ;
            }
        }
        else
        {
            build.Com = com;
        }
    }

    /// <summary>
    /// Counts owned houses whose Com equals com. Passing null or an empty string counts the
    /// unassigned ones that match it exactly.
    /// </summary>
    public int GetComBuildNum(string com)
    {
        int buildNum = 0;
        for (int i = 0; i < buildData.BuyID.Count; i++)
        {
            if (com == buildData.BuyID[i].Com)
            {
                buildNum++;
            }
        }
        return buildNum;
    }

    /// <summary>
    /// Returns the same BuildData instances held in BuyID, so changes to them change the saved
    /// state.
    /// </summary>
    public List<BuildData> GetAllComBuild(string com)
    {
        List<BuildData> comBuilds = new List<BuildData>();
        for (int i = 0; i < buildData.BuyID.Count; i++)
        {
            if (com == buildData.BuyID[i].Com)
            {
                comBuilds.Add(buildData.BuyID[i]);
            }
        }
        return comBuilds;
    }
}
