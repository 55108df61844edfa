/*
 * Checks ConfigManage.SetConfigValue with tables serialized by BinaryFormatter. A DataAttrConfig
 * dictionary given under its own name fills _dataattrconfig. A dictionary of another row type
 * throws SerializationException, and a valid table given under the name Item throws Exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ConfigData;
using Xunit;

public class ConfigManageTests
{
    /// <summary>
    /// Has the same shape as a config row but is not a config type, so its bytes must be rejected.
    /// </summary>
    [Serializable]
    public class NotConfig
    {
        public int id;
    }

    private static byte[] Bytes(object graph)
    {
        using (var stream = new MemoryStream())
        {
            // The whole serialized graph becomes the byte array that SetConfigValue receives.
            new BinaryFormatter().Serialize(stream, graph);
            return stream.ToArray();
        }
    }

    [Fact]
    public void DataAttrConfigFillsTheTableAndOnlyConfigTypesAreAccepted()
    {
        var table = new Dictionary<string, DataAttrConfig> { { "1", new DataAttrConfig { id = 1, name = "speed" } } };

        ConfigManage.SetConfigValue("DataAttrConfig", Bytes(table));

        Assert.Equal("speed", ConfigManage._dataattrconfig["1"].name);
        Assert.Equal(1, ConfigManage._dataattrconfig["1"].id);
        var foreign = Bytes(new Dictionary<string, NotConfig> { { "1", new NotConfig { id = 1 } } });
        Assert.Throws<SerializationException>(() => ConfigManage.SetConfigValue("DataAttrConfig", foreign));
        Assert.Throws<Exception>(() => ConfigManage.SetConfigValue("Item", Bytes(table)));
    }
}
