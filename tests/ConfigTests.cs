/*
 * Starts AssetsLoadScript on a reset engine host and waits one second. It then checks that each
 * named table loaded, that each listed DefaultValue key has a value, and that the rows a new game
 * looks up are present.
 */
using MellaZo;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void TheGamesLoaderReadsEveryTableAndTheRowsANewGameLooksUpAreThere()
    {
        EngineHost.Reset();
        // The loader is attached to a fresh GameObject so the real loading path runs, and the
        // one-second wait gives it time to finish before tables are read.
        new GameObject("loader").AddComponent<AssetsLoadScript>().StartLoadConfig();
        EngineHost.Wait(1);

        foreach (string table in new[] { "Item", "Company", "DefaultCom", "Stocktech", "Event", "Msg", "Tech", "DefaultValue", "House", "Auction", "Manager", "Skill", "Hosevent", "Hosfee", "Hosstatus", "Hostech", "Unlock", "FirstUse", "RobotTech", "Competition", "Gift", "Achieve" })
        {
            Assert.NotNull(XmlLoad.GetData(table));
        }
        foreach (string key in new[] { "real_time", "start_money", "to_company", "to_person", "IndustryLabel", "talent_refresh", "auction_raise", "auction_bid", "manager_days", "auction_range", "coop_range", "horse_win", "hospital_hp" })
        {
            Assert.NotEmpty(new XmlData("DefaultValue")[key]["value"]);
        }
        // Company "1" lists its products separated by ';'. The first product id must exist in Item
        // with a non-empty makeneed column.
        string product = new XmlData("Company")["1"]["product"].Split(';')[0];
        Assert.NotEmpty(new XmlData("Item")[product]["makeneed"]);
        Assert.NotNull(new XmlData("FirstUse")["1"]);
        Assert.NotNull(new XmlData("Hosevent")["1"]);
        Assert.NotNull(new XmlData("Hostech")["104"]);
        foreach (string fee in new[] { "1", "2", "3" })
        {
            Assert.NotNull(new XmlData("Hosfee")[fee]);
        }
    }
}
