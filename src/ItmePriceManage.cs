/*
 * Tracks a buy and sell price per item id, loaded from saved entries or created the first time an
 * item is looked up. Each price is drawn at random from a "min;max" range in the Item config.
 * Account draws new prices for every stored item and keeps the old ones, so GetItemSpread can
 * report the change.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using MellaZo;

public class ItmePriceManage
{
	public ItmePriceManage(PlayerInfo player)
	{
		this.player = player;
		this.data = new XmlData("Item");
		this.itemPrices = new Dictionary<string, SaveDataPacket.ItemPrice>();
	}

	public ItmePriceManage(PlayerInfo player, RepeatedField<SaveDataPacket.ItemPrice> sdata)
	{
		this.player = player;
		this.data = new XmlData("Item");
		this.itemPrices = new Dictionary<string, SaveDataPacket.ItemPrice>();
		if (sdata == null)
		{
			return;
		}
		for (int i = 0; i < sdata.Count; i++)
		{
			// Dictionary.Add throws if two saved entries share an Id.
			this.itemPrices.Add(sdata[i].Id, sdata[i]);
		}
	}

	public SaveDataPacket.ItemPrice[] Save()
	{
		SaveDataPacket.ItemPrice[] array = new SaveDataPacket.ItemPrice[this.itemPrices.Count];
		this.itemPrices.Values.CopyTo(array, 0);
		return array;
	}

	public void Account()
	{
		// The keys are copied first so the dictionary is not written to while its key collection
		// is being enumerated.
		string[] ids = new string[this.itemPrices.Count];
		this.itemPrices.Keys.CopyTo(ids, 0);
		for (int i = 0; i < this.itemPrices.Count; i++)
		{
			this.itemPrices[ids[i]] = this.RefreshPrice(this.itemPrices[ids[i]]);
		}
	}

	public float GetItemBuyPrice(string id)
	{
		return this.GetItem(id).BuyPrice;
	}

	public float GetItemSpread(string id)
	{
		if (!this.itemPrices.ContainsKey(id))
		{
			return 0f;
		}
		SaveDataPacket.ItemPrice itemPrice = this.itemPrices[id];
		// A buy price of -1 marks an item that cannot be bought, so the spread uses sell prices
		// instead. A previous price of 0 gives 0: with Last 10 and current 12 the spread is 2.
		if (itemPrice.BuyPrice != -1f)
		{
			if (itemPrice.LastbuyPrice == 0f)
			{
				return 0f;
			}
			return itemPrice.BuyPrice - itemPrice.LastbuyPrice;
		}
		else
		{
			if (itemPrice.LastsellPrice == 0f)
			{
				return 0f;
			}
			return itemPrice.SellPrice - itemPrice.LastsellPrice;
		}
	}

	public float GetItemSellPrice(string id)
	{
		return this.GetItem(id).SellPrice;
	}

	public SaveDataPacket.ItemPrice GetItem(string id)
	{
		if (!this.itemPrices.ContainsKey(id))
		{
			this.itemPrices.Add(id, this.InitItemPrice(id));
		}
		return this.itemPrices[id];
	}

	private SaveDataPacket.ItemPrice InitItemPrice(string id)
	{
		// A new message has prices of 0, so the Last prices start at 0 and the spread stays 0
		// until the next Account.
		return this.RefreshPrice(new SaveDataPacket.ItemPrice
		{
			Id = id
		});
	}

	private SaveDataPacket.ItemPrice RefreshPrice(SaveDataPacket.ItemPrice item)
	{
		if (this.data[item.Id]["buyprice"] == "-1")
		{
			item.BuyPrice = -1f;
		}
		else
		{
			string[] buyRange = this.data[item.Id]["buyprice"].Split(';');
			// The old price is kept before a new one is drawn between the two config bounds.
			item.LastbuyPrice = item.BuyPrice;
			item.BuyPrice = RandomTool.GetRandom(MyConvert.StringToInt(buyRange[0]), MyConvert.StringToInt(buyRange[1]));
		}
		if (this.data[item.Id]["sellprice"] == "-1")
		{
			item.SellPrice = -1f;
		}
		else
		{
			string[] sellRange = this.data[item.Id]["sellprice"].Split(';');
			item.LastsellPrice = item.SellPrice;
			item.SellPrice = RandomTool.GetRandom(MyConvert.StringToInt(sellRange[0]), MyConvert.StringToInt(sellRange[1]));
		}
		return item;
	}

	private PlayerInfo player;

	private Dictionary<string, SaveDataPacket.ItemPrice> itemPrices;

	private XmlData data;
}
