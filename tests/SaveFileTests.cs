using System;
using System.IO;
using System.Text;
using MellaZo;
using SaveDataPacket;
using Xunit;

public class SaveFileTests
{
    [Fact]
    public void SaveIsReadBackAndRestoredFromItsBankCopyWhenDamaged()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"), "Data");
        try
        {
            RWLocalFile.SaveString(ProtobufSerializer.Serialize(new PlayerData { Name = "day 1", FlowMone = 100 }), dir, "SaveFile");
            string second = ProtobufSerializer.Serialize(new PlayerData { Name = "day 2", FlowMone = 250 });
            RWLocalFile.SaveString(second, dir, "SaveFile");

            PlayerData saved = ProtobufSerializer.DeSerialize<PlayerData>(PlayerData.Parser, ReadLine(Path.Combine(dir, "SaveFile.sav")));
            Assert.Equal("day 2", saved.Name);
            Assert.Equal(250, saved.FlowMone);

            File.WriteAllText(Path.Combine(dir, "SaveFile.sav"), second.Substring(0, second.Length - 3));
            Assert.ThrowsAny<Exception>(() => ProtobufSerializer.DeSerialize<PlayerData>(PlayerData.Parser, ReadLine(Path.Combine(dir, "SaveFile.sav"))));

            Assert.True(RWLocalFile.IsHaveFile(Path.Combine(dir, "SaveFile.bank")));
            PlayerData restored = ProtobufSerializer.DeSerialize<PlayerData>(PlayerData.Parser, ReadLine(Path.Combine(dir, "SaveFile.bank")));
            Assert.Equal("day 1", restored.Name);
            Assert.Equal(100, restored.FlowMone);
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(dir), true);
        }
    }

    // As StartScene and GameCenter.loadSave read a save.
    private static string ReadLine(string path)
    {
        using (Stream stream = RWLocalFile.ReadFile(path))
        using (var reader = new StreamReader(stream, Encoding.UTF8))
        {
            return reader.ReadLine();
        }
    }
}
