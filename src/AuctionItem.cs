/*
 * Renders one reusable list row, either as an auction lot set up by InitAuctionPanel and then
 * updated by SetFinel, SetButtonText and StartTween as bids arrive, or as an owned collectible set
 * up by InitCollect. Init must run first, because every other method writes to the child widgets
 * it looks up by path. Only InitAuctionPanel stores the lot data that RefreshView rereads. The
 * background image serves as a bid timer bar, which StartTween fills and OnDisable empties.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using UnityEngine.Events;
using SaveDataPacket;
using DG.Tweening;

public class AuctionItem : BaseGmManage
{
    Text labname;
    Text labinfo;
    Text labprice;
    Text labFinal;
    ButtonExtend btnClick;
    public Image imgBg;
    Image imgIcon;
    /// <summary>
    /// Lot record from the last InitAuctionPanel call; the panel changes its State and BidNum, and
    /// RefreshView reads State back from it.
    /// </summary>
    private AuctionitemData item;
    private Text labState;

    public override void Init()
    {
        base.Init();
        labname = transform.Find("name").GetComponent<Text>();
        labinfo = transform.Find("info").GetComponent<Text>();
        labprice = transform.Find("price").GetComponent<Text>();
        labFinal = transform.Find("final").GetComponent<Text>();
        imgBg = transform.Find("bg").GetComponent<Image>();
        btnClick = transform.Find("Button").GetComponent<ButtonExtend>();
        imgIcon = transform.Find("Image").GetComponent<Image>();
        labState = transform.Find("state").GetComponent<Text>();
        imgBg.fillAmount = 0;
    }

    public void InitAuctionPanel(Sprite icon, string name, string info, float price, AuctionitemData data, UnityEngine.Events.UnityAction action)
    {
        item = data;
        labFinal.text = "";
        int state = data.State;

        labname.text = name;
        labinfo.text = info;
        imgIcon.sprite = icon;
        labprice.text = "起拍价:" + price.ToUnitString("F0");
        btnClick.gameObject.SetActive(true);
        // Rows are pooled and reinitialised, so old handlers are removed first; otherwise one
        // click would also run the actions of lots this row showed before.
        btnClick.onClick_RemoveAllListener();
        btnClick.onClick_AddListener(action);
        imgBg.fillAmount = 0;

        // Any state not listed, including the bid-in-progress states, falls to the default and is
        // displayed as lost; the reassignment there changes only the local copy, not data.State.
        switch (state)
        {
            case (int)AuctionitemData.Type.Terminal:
                labState.text = "停止拍卖";
                btnClick.transform.GetChild(0).GetComponent<Text>().text = "停止拍卖";
                btnClick.gameObject.SetActive(false);
                break;
            case (int)AuctionitemData.Type.Successful:
                labState.text = "已拍到";
                btnClick.transform.GetChild(0).GetComponent<Text>().text = "已成交";
                btnClick.gameObject.SetActive(false);
                break;
            case (int)AuctionitemData.Type.Prepare:
                labState.text = "未开拍";
                btnClick.transform.GetChild(0).GetComponent<Text>().text = "竞拍";
                btnClick.gameObject.SetActive(true);
                btnClick.interactable = true;
                break;
            default:
                state = (int)AuctionitemData.Type.Fail;
                labState.text = "未拍到";
                btnClick.transform.GetChild(0).GetComponent<Text>().text = "竞拍失败";
                btnClick.gameObject.SetActive(false);
                btnClick.interactable = false;
                break;

        }

    }

    public void InitCollect(Sprite icon, string name, string info, int num, bool isShowButton, UnityEngine.Events.UnityAction action)
    {

        labprice.text = "拥有数量:" + num;
        labState.text = "";
        labFinal.text = "";
        imgIcon.sprite = icon;
        labname.text = name;
        labinfo.text = info;

        // The handler is rebound even when the button stays hidden, so a later show never runs a
        // previous row's action.
        btnClick.gameObject.SetActive(isShowButton);
        btnClick.onClick_RemoveAllListener();
        btnClick.onClick_AddListener(action);
        btnClick.interactable = true;
        btnClick.transform.GetChild(0).GetComponent<Text>().text = "使用";
    }
    public override void RefreshView()
    {
        base.RefreshView();
        // Switches the row to the stopped display if the stored lot has since become Terminal;
        // other changes are left to SetButtonText.
        if (item.State == (int)AuctionitemData.Type.Terminal)
        {
            labState.text = "停止拍卖";
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "停止拍卖";
            btnClick.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// isover picks the label: the running price while bidding, the deal price once the lot is
    /// closed.
    /// </summary>
    public void SetFinel(float money, bool isover = false)
    {
        if (isover == false)
        {
            labFinal.text = "当前价:" + money.ToUnitString();
        }
        else
        {
            labFinal.text = "成交价:" + money.ToUnitString();
        }
    }

    /// <summary>
    /// Maps a bid state to the status label and raise button; states other than the four handled
    /// below leave the row as it is.
    /// </summary>
    public void SetButtonText(int State)
    {
        // The player's own leading bid leaves the raise button visible but disabled, so the player
        // cannot outbid themselves until a rival bid arrives as OtherBid.
        if (State == (int)AuctionitemData.Type.MyBid)
        {
            labState.text = "已出价";
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "加价";
            btnClick.gameObject.SetActive(true);
            btnClick.interactable = false;
        }
        else if (State == (int)AuctionitemData.Type.OtherBid)
        {
            labState.text = "他人出价";
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "加价";
            btnClick.gameObject.SetActive(true);
            btnClick.interactable = true;
        }

        else if (State == (int)AuctionitemData.Type.Successful)
        {
            labState.text = "已拍到";
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "已成交";
            btnClick.gameObject.SetActive(false);
            btnClick.interactable = false;
        }

        else if (State == (int)AuctionitemData.Type.Fail)
        {
            labState.text = "未拍到";
            btnClick.transform.GetChild(0).GetComponent<Text>().text = "竞拍失败";
            btnClick.gameObject.SetActive(false);
            btnClick.interactable = false;
        }
    }
    public void StartTween()
    {
        // Completing the previous tween jumps it to its end and runs its callback, so a restart
        // never overlaps a running fill; the bar then fills from 0 to 1 over 5 seconds and
        // empties.
        imgBg.DOComplete();
        imgBg.fillAmount = 0;
        imgBg.DOFillAmount(1, 5).OnComplete(() =>
        {
            imgBg.fillAmount = 0;
        });
    }
    public void OnDisable()
    {
        // Finishes any running fill and empties the bar, so a pooled row does not reappear half
        // filled.
        imgBg.DOComplete();
        imgBg.fillAmount = 0;
    }

}
