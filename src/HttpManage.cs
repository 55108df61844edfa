using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.ComponentModel;
using MellaZo;
using LitJson;
using MiniJSON;


public class HttpManage : BaseGmManage
{
    
    public enum AddressEnum
    {
        [Description("http://127.0.0.1")]
        loopback = 0,
        [Description("http://192.168.100.151")]
        local = 1,
        [Description("http://203.0.113.10")]
        OutSever = 2
    }

    public AddressEnum ipAddress;

    private string httpAddress;

    public string port = "8989";

   
  //接口地址

  public const string HttpCMD = "/gm_server/dataserver ";

    
  

    public void Awake()
    {
        httpAddress = ipAddress.GetEnumDescription() + ":" + port;
        AddObject<HttpManage>(this);
    }
    
    ///登录账号
    public void SendLogin(UnityEngine.Events.UnityAction action = null)
    {
        if (!PlayerPrefs.HasKey("id"))
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("params", Unit.channel_id + "$" + SystemInfo.deviceUniqueIdentifier);
            SendMessage("CreateAccount", value, (callback) => {

                if (callback != null)
                {
                    Debug.Log(callback["result"].ToString());
                    PlayerPrefs.SetString("id", callback["result"].ToString());
                    SendLogin(action);

                    try
                    {
                        RWLocalFile.DelectFile(GlobalData.SavePath() + "/SaveFile.bank");
                    }
                    catch
                    {

                    }
                    GetObject<PlayerInfo>().SaveData();
                }
            });
        }
        else
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("params", Unit.channel_id + "$" + PlayerPrefs.GetString("id"));

            SendMessage("Login", value, (callback) =>
            {
                var Dic = callback["result"] as Dictionary<string, object>;

                var mountcard = Dic["month_card"].ToString();

                if (mountcard != string.Empty)
                {
                    Dic["month_card"] = Json.Deserialize(mountcard);

                }

                if (Dic.ContainsKey("is_first"))
                {

                    if (Dic["is_first"].ToString() == bool.TrueString)
                    {
#if UNITY_EDITOR
                        print("微信现在是关闭状态,请确认!!!!");
#endif
                    }
                }
                if (Dic.ContainsKey("can_daily_charge"))
                {
                    if (Dic["can_daily_charge"].Equals(true))
                    {
                        GetObject<PlayerInfo>().unLockManage.Isfrist = true;
                    }
                    else
                        GetObject<PlayerInfo>().unLockManage.Isfrist = false;
                }

                if (action != null)
                    action();
                Unit.loginData = Dic;
            });
        }
    }

    ///充值请求
    public void ChargeRequest(int chargeID, UnityEngine.Events.UnityAction<Dictionary<string, object>> CallBack)
    {
         //登录状态
        if(Unit.loginData != null)
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("params", Unit.channel_id + "$" + PlayerPrefs.GetString("id") + "$" + chargeID);
            SendMessage("ChargeRequest",value, (callback) => {
                Dictionary<string, object> Dic = callback["result"] as Dictionary<string, object>;
                CallBack(Dic);
                });
        }
        else
        {
            SendLogin(() =>
            {
                ChargeRequest(chargeID, CallBack);
            });
        }
      
    }
    ///充值验证
    //orderId可不填
    public void ChargeVerify(string orderID,string id,UnityEngine.Events.UnityAction<Dictionary<string,object>> CallBack)
    {
        if(Unit.loginData != null)
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("params", Unit.channel_id + "$" + PlayerPrefs.GetString("id") + "$" +id);
            SendMessage("ChargeVerify", value, (callback) =>
            {
               
                Dictionary<string, object> Dic = callback["result"] as Dictionary<string,object>;
                if (CallBack != null && Dic != null)
                {
                    CallBack(Dic);
                }
            });
        }
        else
        {
            SendLogin(() =>
            {
                  ChargeVerify(orderID, id, CallBack);
            });
        }
        
    }


    public void GetMonthRaward(string id, UnityEngine.Events.UnityAction<Dictionary<string, object>> CallBack)
    {
        if (Unit.loginData != null)
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("params", Unit.channel_id + "$" + PlayerPrefs.GetString("id") + "$" + id);
            SendMessage("getCardReward", value, (callback) =>
            {
              
                Dictionary<string, object> Dic = callback["result"] as Dictionary<string, object>;
                CallBack(Dic);

            });
        }
        else
        {
            SendLogin(() =>
            {
                GetMonthRaward(id, CallBack);
            });
        }

    }

    ///发送复活消息
    public void SendReviveMessage(UnityEngine.Events.UnityAction<Dictionary<string,object>> CallBack)
    {
        int id = 11;
        if (Unit.loginData != null)
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("params", Unit.channel_id + "$" + PlayerPrefs.GetString("id") + "$" +id);
            SendMessage("ChargeRequest", value, (callback)=> {
                Dictionary<string, object> Dic = callback["result"] as Dictionary<string, object>;
                CallBack(callback);
            });
        }
        else
        {
            SendLogin(() =>
            {
                SendReviveMessage(CallBack);
            });
        }
    }

    //购买复活的钻石数
    public void SendChargeGetReward(string id,double num)
    {
        Dictionary<string, object> value = new Dictionary<string, object>();
        value.Add("params", Unit.channel_id + "$" + PlayerPrefs.GetString("id") + "$" + id + "$" +num);
        SendMessage("ChargeGetReward", value, (callback) =>
        {
            Dictionary<string, object> Dic = callback["result"] as Dictionary<string, object>;
        });
    }
    

    public void SendMessage(string method, Dictionary<string, object> value, UnityEngine.Events.UnityAction<Dictionary<string, object>> CallBack = null)
    {
        StartCoroutine(StartSend(method, value, CallBack));
    }

    IEnumerator StartSend(string method, Dictionary<string, object> value,UnityEngine.Events.UnityAction<Dictionary<string, object>> CallBack = null)
    {

        value.Add("gm_server","1.0");
        value.Add("method",method);
        value.Add("id",1);
        string content = System.Uri.EscapeDataString(JsonMapper.ToJson(value));
        yield return 0;
        WWW www = new WWW(httpAddress + HttpCMD, Encoding.UTF8.GetBytes(content));
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(method + ": " + www.error);
        }
        else if (CallBack != null)
        {
            CallBack(Json.Deserialize(www.text) as Dictionary<string, object>);
        }
    }
    
    private void OnDestroy()
    {
        RemoveObject<HttpManage>(this);
    }
}
