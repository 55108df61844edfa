/*
 * Parses inline XML into rows keyed by id or ID, else by zero-based position, so the third row is
 * keyed "2"; then checks XmlData reads the Shop table.
 */
using MellaZo;
using Xunit;

public class XmlLoadTests
{
    [Fact]
    public void LoadByStringKeysRowsByIdAndXmlDataReadsThem()
    {
        var rows = XmlLoad.LoadByString("<Config><Shop><Shop id=\"7\" name=\"a\" value=\"3\"/><Shop ID=\"9\" name=\"b\"/><Shop name=\"c\"/></Shop></Config>", "Shop");

        Assert.Equal("3", rows["7"]["value"]);
        Assert.Equal("b", rows["9"]["name"]);
        Assert.Equal("c", rows["2"]["name"]);
        var data = new XmlData("Shop");
        Assert.Equal(3, data.Count);
        Assert.Equal("a", data["7"]["name"]);
        Assert.Equal(3, data.dataList.Count);
    }
}
