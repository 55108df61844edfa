/*
 * Keeps the player's inventory as a dictionary of warehouse entries keyed by item id, loaded from
 * saved entries or started empty. Quantities are floats that UseItem, AddItem and ClearItem change
 * in place. GetALLCharm adds up a charm bonus from the Auction config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using MellaZo;

public class PlayerPacket
{
	public PlayerPacket(RepeatedField<SaveDataPacket.Warehouse> data)
	{
		this.packet = new Dictionary<string, SaveDataPacket.Warehouse>();
		this.config = new XmlData("Auction");
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < data.Count; i++)
		{
			// Dictionary.Add throws if two saved entries share an Itemid.
			this.packet.Add(data[i].Itemid, data[i]);
		}
	}

	public PlayerPacket()
	{
		this.packet = new Dictionary<string, SaveDataPacket.Warehouse>();
		this.config = new XmlData("Auction");
	}

	public List<SaveDataPacket.Warehouse> SaveData()
	{
		return this.packet.Values.ToList<SaveDataPacket.Warehouse>();
	}

	public float GetALLCharm()
	{
		Dictionary<string, SaveDataPacket.Warehouse>.Enumerator enumerator = this.packet.GetEnumerator();
		float allCharm = 0f;
		while (enumerator.MoveNext())
		{
			SaveDataPacket.Warehouse value = enumerator.Current.Value;
			int addCharm = MyConvert.StringToInt(this.config[value.Itemid]["addcharm"]);
			// Each entry adds its quantity times its addcharm: 3 items at 5 charm add 15.
			allCharm += value.Num * addCharm;
		}
		return allCharm;
	}

	public float getNum(string id)
	{
		if (!this.packet.ContainsKey(id))
		{
			return 0f;
		}
		return this.packet[id].Num;
	}

	public void ClearItem(string id)
	{
		if (!this.packet.ContainsKey(id))
		{
			return;
		}
		// The entry is kept with quantity 0, not removed.
		this.packet[id].Num = 0f;
	}

	public bool UseItem(string id, float useNum)
	{
		if (useNum < 0f)
		{
			return false;
		}
		if (!this.packet.ContainsKey(id))
		{
			return false;
		}
		// Negative, unknown and larger-than-held requests are all refused without change; holding
		// 5 and using 3 leaves 2.
		if (this.packet[id].Num < useNum)
		{
			return false;
		}
		this.packet[id].Num -= useNum;
		return true;
	}

	public bool AddItem(string id, float addNum)
	{
		if (!this.packet.ContainsKey(id))
		{
			// A new entry uses the item id as its packet id and is typed as material.
			this.packet.Add(id, new SaveDataPacket.Warehouse
			{
				Itemid = id,
				Num = addNum,
				Packetid = id,
				Type = SaveDataPacket.Itemtype.Material
			});
			return true;
		}
		this.packet[id].Num += addNum;
		return true;
	}

	public Dictionary<string, SaveDataPacket.Warehouse> packet;

	private XmlData config;
}
