/*
 * Manages a recurring auction of five items whose state lives in an AuctionData object that is
 * saved and restored as-is. The constructors load the item config and the price-range bounds, and
 * only the fresh-player constructor rolls an initial set of items. Accounts is the per-day hook:
 * on days 1 and 15 it announces a new round and re-rolls every item through InitItem and RandItem,
 * and on days 10 and 25 it only posts a notice. The two RefreshState methods close out items still
 * in the Prepare state.
 */
using System;
using SaveDataPacket;
using MellaZo;
using Google.Protobuf.Collections;
using System.Linq;
using UnityEngine.Events;

public class Auction
{
    private AuctionData data;
    private PlayerInfo play;
    public XmlData auctionConfig;
    /// <summary>
    /// Two bounds read from the "auction_range" default, used by RandItem to grow the Range of a
    /// reused item.
    /// </summary>
    public int[] range;
    public Auction(PlayerInfo play)
    {

        data = new AuctionData();
        this.play = play;
        Init();
        InitItem();
    }
    public Auction(PlayerInfo play, AuctionData data)
    {
     
        // A loaded save keeps its items; InitItem is not called here, so a restored round is not
        // re-rolled.
        this.data = data == null ? new AuctionData() : data;
        this.play = play;
        Init();

    }
    public AuctionData Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
    private SaveTime time { get { return data.Time; }
        set
        {

            data.Time = value;         
        }
    }
    private RepeatedField<AuctionitemData> items
    {
        get
        {
            return data.Items;
        }
    }

    public void Init()
    {
        auctionConfig = new XmlData("Auction");
        // The value is split on ';' and the first two parts become range[0] and range[1].
        string[] str = new XmlData("DefaultValue")["auction_range"]["value"].Split(';');
        range = new int[2];
        range[0] = MyConvert.StringToInt(str[0]);
        range[1] = MyConvert.StringToInt(str[1]);
    }

    public AuctionData save() { return data; }
    public void Accounts()
    {
       
        if(play.GameTime().Day == 1 || play.GameTime().Day == 15)
        {
            play.message.addMessage("新的一期拍卖会开始了", MessageType.Auction, "6");
            InitItem();
        }
        if(play.GameTime().Day == 25||play.GameTime().Day == 10)
        {
            play.message.addMessage("拍卖会即将停拍休整", MessageType.Auction);
           
        }
        
    }
    /// <summary>
    /// 刷新进行中的商品
    /// </summary>
    public void RefreshStateToStop()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if(items[i].State == (int)AuctionitemData.Type.Prepare)
            {
                items[i].State = (int)AuctionitemData.Type.Terminal;
            }
        }
    }
    /// <summary>
    /// 刷新进行中的商品
    /// </summary>
    public void RefreshStateToOver()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].State == (int)AuctionitemData.Type.Prepare)
            {
                items[i].State = (int)AuctionitemData.Type.Fail;
            }
        }
    }
    /// <summary>
    /// 重新生成五个装备
    /// </summary>
    public void InitItem()
    {
        // With existing items, the first five entries are re-rolled in place, so the same
        // AuctionitemData objects and their accumulated Range are kept.
        if (items.Count > 0)
        {
            for (int i = 0; i < 5; i++)
            {
                AuctionitemData temp = items[i];
                RandItem(null, temp);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                items.Add(RandItem(null));
            }
        }
    }
    /// <summary>
    /// 生成一个商品
    /// </summary>
    public AuctionitemData RandItem(string id = null, AuctionitemData temp = null)
    {
        if (temp == null)
        {
            temp = new AuctionitemData()
            {
                Range = 100
            };
        }
        else
        {
            // A reused item's Range grows each round by GetRandom(range[0], range[1] + 1), while a
            // new item starts at 100.
            temp.Range += RandomTool.GetRandom(range[0], range[1] + 1);
        }
        // Every rolled item restarts as Prepare with no bids and a zeroed LastTime, whether it is
        // new or reused.
        temp.State = (int)AuctionitemData.Type.Prepare;
        temp.BidNum = 0;
        temp.LastTime = 0;
        if (id == null)
        {
          
            int index;
            // Draws config rows at random until one has isAuc equal to "1"; the loop has no other
            // exit.
            while (true)
            {
                index = RandomTool.GetRandom(0, auctionConfig.Count);
                if (auctionConfig.dataList[index]["isAuc"] == "1")
                {
                    break;
                }
            }
            var dic = auctionConfig.dataList[index];
            temp.Id = dic["id"];
        }
        else
        {
            temp.Id = id;
        }
        return temp;
    }

}
