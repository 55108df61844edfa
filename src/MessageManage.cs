/*
 * Keeps the rolling list of game messages, shows the newest one in the home header, and can pop up
 * a hint panel for a message. addMessage is the single entry point: it stamps the game time,
 * stores the message and trims the list to 30. It then checks the player's notification settings
 * before showing a panel whose title, icon and text come from the "Msg" config keyed by id.
 * RefreshMessageShow defers the header update onto TickManage.queueAction.
 */
using Google.Protobuf.Collections;
using MellaZo;
using SaveDataPacket;
using System.Text.RegularExpressions;
using UnityEngine;

public class MessageManage
{
    private PlayerInfo play;
    public RepeatedField<MessageData> message;
    public XmlData messageConfig;
    public MessageManage(PlayerInfo play)
    {
        this.play = play;
        message = new RepeatedField<MessageData>();
        messageConfig = new XmlData("Msg");
    }
    public MessageManage(RepeatedField<MessageData> data,PlayerInfo play)
    {
        if (data == null)
        {
            message = new RepeatedField<MessageData>();
        }
        else
        {
            message = data;
        }
        // The refresh is only queued here, so it runs after play and the config are set.
        RefreshMessageShow();
        this.play = play;
        messageConfig = new XmlData("Msg");
    }
    public void addMessage(string str,SaveDataPacket.MessageType type,string id = "",UnityEngine.Events.UnityAction OnClick = null, params string[] parma)
    {
        MessageData message = new MessageData
        {
            Type = type,
            Content = str,
            Time =  play.GameTime().toSaveTime()
        };
        
        // Id "7" can still show a hint panel but is not stored in the list or shown in the header.
        if (id != "7")
        {
            this.message.Add(message);
        }
       
        RefreshMessageShow();
        // At most one oldest entry is dropped per call, which keeps the list at 30 as it grows one
        // message at a time.
        if (this.message.Count > 30)
        {
           this.message.RemoveAt(0);
        }
        // An empty id stores the message silently; any other id is a key into the Msg config and
        // may show a panel.
        if (id != string.Empty)
        {
            // Each type that has its own setting is suppressed when that setting is off; other
            // types always show.
            if(type == MessageType.Auction && !play.setting.AuctionAttion)
            {
                return;
            }
            if(type == MessageType.House && !play.setting.BuildAttention)
            {
                return;
            }
            if (type == MessageType.Horse && !play.setting.HouseAttention)
            {
                return;
            }
            if (type == MessageType.Cooperation && !play.setting.CooperationAttention)
            {
                return;
            }
            if (type == MessageType.Manager && !play.setting.ManagerAttention)
            {
                return;
            }
            // With no parameters the config text is used raw; otherwise it is unescaped and filled
            // by string.Format, e.g. a desc of "Round {0}" with "3" gives "Round 3". The button
            // hides the panel before calling OnClick.
            ObjectManage.GM.GetObject<HintPanel>().ShowHint(messageConfig[id]["title"], messageConfig[id]["icon"], parma.Length == 0 ? messageConfig[id]["desc"] : string.Format(GetMessageBuyID(id),parma), new string[1] { "了解" }, new UnityEngine.Events.UnityAction[1] { () => {
                ObjectManage.GM.GetObject<HintPanel>().HideView();    if (OnClick != null)
                    {
                        OnClick();
                    } } });
        }
        
    }
    public string GetMessageBuyID(string id)
    {
        return Regex.Unescape(messageConfig[id]["desc"]);
    }
    public void RefreshMessageShow()
    {

        TickManage.queueAction.Enqueue(() => {
            // The closure reads the list when the queue runs, so it shows whatever entry is last
            // at that moment.
            if (message.Count == 0)
            {
                return;
            }
            GameCenter.Single.homeFrame.SetHeadMessage(MessageToString(message[message.Count - 1]));
        });
      
    }
    public static string MessageToString(MessageData data)
    {
        string str = string.Empty;
        switch (data.Type)
        {
            case MessageType.Horse:
                str = "[大赛]";
                break;
            case MessageType.House:
                str = "[商铺]";
                break;
            case MessageType.Stock:
                str = "[股市]";
                break;
            case MessageType.Manager:
                str = "[公司]";
                break;
            case MessageType.Cooperation:
                str = "[公司]";
                break;
            case MessageType.Auction:
                str = "[拍卖]";
                break;
            case MessageType.Hospital:
                str = "[医院]";
                break;
            case MessageType.Commpany:
                str = "[公司]";
                break;
            case MessageType.System:
                str = "[系统]";
                break;
        }
        // Types without a case get no tag, leaving only the time and the content.
        return data.Time.ToString(0) + ":" + str +  data.Content;
    }
}
