using System.Collections.Generic;
using UnityEngine;
public class Unit
{
    public static string vision = Application.version;

    public const int offsetYear = 1900;

    public static string channel_id = "0";

    public static Dictionary<string, object> loginData;

    public const string lifeUp = "200";
    public const string invitation = "300";
    public const string refeshBuild = "301";

    public const string foodBuildCard = "401";
    public const string costumeBuilCard = "402";
    public const string electricBuilCard = "403";
    public const string carBuilCard = "404";



    public static string[] ScaleUnit = new string[] { "万", "亿", "兆", "京", "垓", "秭", "穰", "沟", "涧", "正", "载", "极" };
    public static string[] NumUnit = new string[] { "〇", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    public const string BtnMusic = "audio/Click";
    public const string PageMusic = "audio/Pop";
    public static System.DateTime StartTime = new System.DateTime(1970,1,1);
    //游戏结束的条件
    public const int GameEndLv = 50;

    public const int GameOver1= 50;
    public const int GameOver2 = 20;

    //红包
    public const long AwardMoney = 4000;
    public const int AwardHp = 20;
    public const int AwardBack = 10;
    public const int AwardInvitation = 1;

    //奖励广告
    public const string adwardIdMoney = "bbtest2_1";
    public const string adwardIdHP = "bbtest2_2";
    public const string adwardIdBack = "bbtest2_3";
    public const string adwardIdInvitation = "bbtest2_4";


}

public class ResourcePath
{
    public const string UIPath = "Prefab/UI";
    public const string UIPopupPath = "Prefab/UI/Popup";

}

public class FileName 
{
    public const string SaveFile = "SaveFile";
    public const string SettingFile = "SettingFile";
    public const string BankFile = "BankFile";
}

public class ABFileName
{
    public const string data = "data";
    public const string UI = "ui";
}

public class ConfigName
{
    public const string Item = "Item";
    public const string company = "Company";
    public const string Event = "Event";
    public const string DefaultCom = "DefaultCom";
    public const string Tech = "Tech";
    public const string House = "House";
    public const string DefaultValue = "DefaultValue";
    public const string Manager = "Manager";
    public const string Auction = "Auction";
    public const string Skill = "Skill";
    public const string Msg = "Msg";
    public const string Hostech = "Hostech";
    public const string Hosfee = "Hosfee";
    public const string Hosevent = "Hosevent";
    public const string Hosstatus = "Hosstatus";
    public const string Stocktech = "Stocktech";
    public const string Unlock = "Unlock";
    public const string FirstUse = "FirstUse";
    public const string RobotTech = "RobotTech";
    public const string Competition = "Competition";
    public const string Gift = "Gift";
    public const string Achieve = "Achieve";
}

public class ConfigFileName
{

    public const string Default = "Default";
    public const string RndEvent = "RndEvent";
    public const string Item = "Item";
    public const string Tech = "Tech";
    public const string House = "House";
    public const string Auction = "Auction";
    public const string Hospital = "Hospital";
    public const string Unlock = "Unlock";
    public const string Robot = "Robot";
    public const string Achieve = "Achieve";
}

public class SceneName
{
    public const string Init = "Init";
    public const string Start = "Start";
    public const string Home = "Home";
}

public static class ConfigColor
{
    public static Color32 Black = new Color32(38, 11, 0, 255);
    public static Color32 white = new Color32(237, 230, 216, 255);
    public static Color32 greenColor = new Color32(59, 143, 39, 255);
    public static Color32 yellow = new Color32(224, 180, 96, 255);
    public static Color32 red = new Color32(191, 63, 63, 255);
    
}

public class HttpConfig
{
    public class HttpMethod
    {
        public const string CreateAccount = "CreateAccount";
        public const string Login = "Login";
        public const string ChargeVerify = "ChargeVerify";
        public const string ChargeRequest = "ChargeRequest";
        public const string getCardReward = "getCardReward";
        public const string ChargeGetReward = "ChargeGetReward";
        public const string getCardreward = "getCardReward";


    }
}

public class GlobalData
{
    public static string AssetPath()
    {
        return Application.streamingAssetsPath + "/";
    }
    /// <summary>
    /// 存储路径
    /// </summary>
    /// <returns></returns>
    public static string SavePath()
    {
        return Application.persistentDataPath + "/Data";
    }

    //缓存路径
    public static string GetCachePath()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        return "jar:file://" + Application.dataPath + "!/assets/";
#else
        return Application.streamingAssetsPath + "/";
#endif
    }
}
