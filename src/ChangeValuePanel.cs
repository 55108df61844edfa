/*
 * Popup for choosing a whole-number amount with step buttons and a slider. It serves four jobs:
 * moving money into a company, moving money out of a company, buying or selling stock, and
 * choosing how many days to go back. Each Show method rebinds the shared delegates SetNum,
 * OnChangeValue, OnConfirm, OnRefresh and, where used, SetTotalMoney. The buttons, slider and OK
 * therefore act on whichever mode was shown last. The count num is clamped to a mode-specific
 * maximum, and total is num multiplied by price. Init must run before any Show method, because it
 * finds the controls and wires them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;


public class ChangeValuePanel: PopupUIbase
{
    private Text labTitle;
    
    private Text labNum;
    
    private Text labTotal;

    private GameObject Commpanylab;
    private Text labNow;
    private Text labOver;
    private Text labRatio;

    
    
    private ButtonExtend btnMinus10;
    
    private ButtonExtend btnMinus1;
    
    private ButtonExtend btnAdd1;
    
    private ButtonExtend btnAdd10;
    
    private ScrollBarExtend sbChange;
    
    private ButtonExtend btnCancel;
    
    private ButtonExtend btnOk;

    /// <summary>
    /// Handle of the repeating step that starts while a step button is held. It is null when no
    /// repeat is running.
    /// </summary>
    private TimeAction ChangeNum;

    /// <summary>
    /// Amount chosen, counted in steps; total holds num times price.
    /// </summary>
    private long num;
    private double price;
    private double total;
    /// <summary>
    /// Step sizes for the small and large buttons. ShowRaw raises them to 100 and 1000, and the
    /// other modes reset them to 1 and 10.
    /// </summary>
    int numofOne = 1;
    int numofTen = 10;
    /// <summary>
    /// Prefix that DefaultSetTotalMoney writes in front of the amount in labTotal.
    /// </summary>
    string labConent = string.Empty;
    private UnityEngine.Events.UnityAction<float> OnChangeValue;
    private UnityEngine.Events.UnityAction OnConfirm;
    private UnityEngine.Events.UnityAction OnRefresh;
    private UnityEngine.Events.UnityAction<int> SetNum;
    /// <summary>
    /// ShowRaw and ShowSetBackTime set this to 1; the money transfer modes leave it as it was.
    /// </summary>
    public int showtype = 0;
    
    private UnityEngine.Events.UnityAction<double> SetTotalMoney;
    public override void Init()
    {
        base.Init();

        ObjectManage.GM.AddGameObject(this);

        labTitle = transform.Find("title").GetComponent<Text>();
        labNum = transform.Find("Num").GetComponent<Text>();
        labTotal = transform.Find("Total").GetComponent<Text>();

        btnMinus1 = transform.Find("Minus1").GetComponent<ButtonExtend>();
        btnMinus10 = transform.Find("Minus10").GetComponent<ButtonExtend>();
        btnAdd1 = transform.Find("Add1").GetComponent<ButtonExtend>();
        btnAdd10 = transform.Find("Add10").GetComponent<ButtonExtend>();
        btnCancel = transform.Find("Cancel").GetComponent<ButtonExtend>();
        btnOk = transform.Find("OK").GetComponent<ButtonExtend>();
        Commpanylab = transform.Find("Commpany").gameObject;
        labNow = Commpanylab.transform.Find("now").GetComponent<Text>();
        labOver = Commpanylab.transform.Find("over").GetComponent<Text>();
        labRatio = Commpanylab.transform.Find("ratio").GetComponent<Text>();

        sbChange = transform.Find("Scrollbar").GetComponent<ScrollBarExtend>();

        // The empty mask callback means tapping outside does not close the popup; only Cancel and
        // OK do.
        OnClickMaskCallback(()=>{});
        
        // A press steps once immediately, then starts a repeating step that runs while the button
        // is held. The null check stops a second press from starting another loop while one is
        // running.
        btnAdd1.OnPointDown.AddListener(()=>
        {
            SetNum(numofOne);
            if (ChangeNum != null)
            {
                return;
            }

            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(numofOne);
            }, 500, 50);
        });

        btnAdd10.OnPointDown.AddListener(()=>
        {
            SetNum(numofTen);
            if (ChangeNum != null)
            {
                return;
            }

            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(numofTen);
            }, 500, 50);

        });

        btnMinus1.OnPointDown.AddListener(()=>
        {
            SetNum(-numofOne);
            if (ChangeNum != null)
            {
                return;
            }

            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(-numofOne);
            }, 500, 50);
        });

        btnMinus10.OnPointDown.AddListener(()=>
        {
            SetNum(-numofTen);
            if (ChangeNum != null)
            {
                return;
            }

            ChangeNum = TickManage.DeaultTick.InvokeLoop((o) =>
            {
                SetNum(-numofTen);
            }, 500, 50);

        });

        // Releasing any step button stops the repeat and clears the handle, so the next press can
        // start a new loop.
        btnAdd1.OnPointUp.AddListener(() =>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });

        btnAdd10.OnPointUp.AddListener(()=> 
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });

        btnMinus1.OnPointUp.AddListener(() =>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });

        btnMinus10.OnPointUp.AddListener(()=>
        {
            TickManage.DeaultTick.ClearInvoke(ChangeNum);
            ChangeNum = null;
        });

        // SetNum writes sbChange.value, which also raises this event. Reacting only while the user
        // drags keeps those writes from resetting num through OnChangeValue.
        sbChange.onValueChanged.AddListener((value) =>
        {
            if (sbChange.isDrag == false)
            {
                return;
            }
            OnChangeValue(value);
        });

        sbChange.value = 0;

        btnCancel.onClick_AddListener(()=>
        {
            HideView();
        });

        btnOk.onClick_AddListener(() =>
        {
            OnConfirm();
            HideView();
        });

        // The popup starts hidden, and labTotal is switched on afterwards.
        HideView();
        labTotal.gameObject.SetActive(true);
    }

  /// <summary>
  /// The slider returns to the start each time the popup becomes active. The null check covers an
  /// OnEnable that runs before Init has found the slider.
  /// </summary>
  private void OnEnable()
  {
      if (sbChange != null)
      {
          sbChange.value = 0;
      }
  }


    public void ShowIntoMoney(Company com)
    {
        num = 0;
        labTitle.text = "转入";
        numofOne = 1;
        numofTen = 10;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        var player = GetObject<PlayerInfo>();
        // Each step is 10000 money units, and the count label shows num followed by a unit suffix.
        price = 10000;
        labTotal.text = string.Empty;

        Commpanylab.SetActive(true);

        // Shows the current and resulting balances. The company receives total reduced by intoFee
        // percent: num 3 gives total 30000, and with intoFee 5 the company gains 28500 while the
        // player's flow money drops by 30000.
        SetTotalMoney = (num) =>
          {
              total = num;
              labNow.text = string.Empty + com.money.ToUnitString() + "\n" + player.flowMoney.ToUnitString()+ string.Empty;
              labOver.text = (com.money+total * (100 - com.intoFee) * 0.01).ToUnitString()+ "\n" + (player.flowMoney-total).ToUnitString() + string.Empty;
              labRatio.text = string.Empty + com.intoFee + "%";
          };

        OnConfirm = () =>
        {
            // The check uses the player's usable money, not the flowMoney shown in the labels. On
            // a shortage it shows a hint and moves no money.
            if (total > player.GetAllUseMoney())
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "个人资金不足，可从公司资金中转出到个人资金",new[]{
                    "确定"}, new UnityAction[] {
                ()=> { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
                return;
            }

            
            // The company receives the amount net of the fee, while the player pays the full
            // total.
            com.GetMoney(total*(100-com.intoFee)*0.01f);

            player.UseMoney(total);

            HideView();

        };

        SetNum = (i) =>
        {
            num += i;
            if (num < 0)
            {
                num = 0;
            }

            // max is the number of whole steps the player can afford, truncated, so 125000 usable
            // money gives 12. The slider is then set to num/max, and when max is 0 it is left
            // alone to avoid dividing by zero.
            int max = 0;
                max = (int)(player.GetAllUseMoney() / price);
            
            if (num > max)
            {
                num = max;
            }

            SetTotalMoney(num*price);
            labNum.text = num.ToString()+"万";
            if(max!=0)
                sbChange.value = (float)num / (float)max;
        };

        labNum.text = num.ToString()+"万";

        OnRefresh = () =>
        {
            SetTotalMoney(num * price);
        };

        OnChangeValue = (value) =>
        {
            
            
            // The slider fraction scales the affordable amount and truncates it to whole steps, so
            // value 0.5 with 125000 usable money gives num 6.
            num = (int)(player.GetAllUseMoney()/ price*value);
            SetTotalMoney(num * price);
            labNum.text = num.ToString()+"万";
        };

        SetTotalMoney(num * price);
        ShowView();
    }
    public void ShowOutMoney(Company com)
    {
        num = 0;
        labTitle.text = "转出";
        numofOne = 1;
        numofTen = 10;
        labTotal.text = string.Empty;

        Commpanylab.SetActive(true);
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        var player = GetObject<PlayerInfo>();
        price = 10000;

        SetTotalMoney = (num) =>
        {
            total = num;
            labNow.text = string.Empty + com.money.ToUnitString() + "\n" + player.flowMoney.ToUnitString() + string.Empty;
            // For transfers out, the company loses the full total and the player receives it
            // reduced by outFee percent.
            labOver.text = (com.money-total).ToUnitString() + "\n" + (player.flowMoney+total * (100 - com.outFee) * 0.01).ToUnitString() + string.Empty;
            labRatio.text = string.Empty + com.outFee + "%";
        };

        OnConfirm = () =>
        {
            // Only the company's money limits this transfer.
            if (total > com.money)
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "公司资金不足，无法转出", new[]{
                    "确定"}, new UnityAction[] {
                ()=> { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
                return;
            }

            com.UseMoney(total);

            player.GetMoney(total * (100 - com.outFee) * 0.01f);

            HideView();

        };

        SetNum = (i) =>
        {
            num += i;
            if (num < 0)
            {
                num = 0;
            }

            int max = 0;
                // max is the number of whole steps the company's money covers, truncated.
                max = (int)(com.money / price);
            
            if (num > max)
            {
                num = max;
            }

            SetTotalMoney(num*price);
            labNum.text = num.ToString()+"万";
            if (max != 0)
                sbChange.value = (float)num / (float)max;
        };

        OnChangeValue = (value) =>
        {
            num = (int)(com.money / price*value);
            SetTotalMoney(num * price);
            labNum.text = num.ToString()+"万";
        };

        labNum.text = num.ToString()+"万";

        OnRefresh = () =>
        {
            SetTotalMoney(num * price);
        };

        SetTotalMoney(num * price);
        ShowView();
    }

    public void ShowRaw(string name, StockInfo stock, bool isSell = false)
    {
        Commpanylab.SetActive(false);
        // Stock mode shows the total in labTotal instead of the company balance block.
        SetTotalMoney = DefaultSetTotalMoney;
        num = 0;
        showtype = 1;
        labConent = "总价:";
        numofOne = 100;
        numofTen = 1000;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+100";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+1000";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-100";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-1000";
        var player = GetObject<PlayerInfo>();

        OnConfirm = () =>
        {
            
            // Buying requires usable money that covers total, while selling credits the player
            // with total in full. In both cases the stock count changes by num, negated when
            // selling, and the invest panel refreshes if it is active.
            if (isSell == false)
            {
                if (total > player.GetAllUseMoney())
                {
                    ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "个人资金不足，可从公司资金中转出到个人资金",new[]{
                    "确定"}, new UnityAction[] {
                ()=> { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
                    return;
                }
                player.UseMoney(total);
            }
            else
            {
                player.GetMoney(total);
            }


            stock.BuyOrSellStock(isSell?-num:num);
            if (GameCenter.Single.investPanel.IsActive())
            {
                GameCenter.Single.investPanel.RefreshView();
            }
        };

        SetNum = (i) =>
        {
            num += i;
            if (num < 0)
            {
                num = 0;
            }

            long max = 0;
            if (isSell == false)
            {
                // The buy limit is the smaller of stock.dailyNum and the whole shares affordable
                // at sellPrice. With 5000 money and price 12, canBuy is 416.67, so max is 416 when
                // dailyNum is 1000.
                var canBuy = (player.GetAllUseMoney() / stock.sellPrice);
                 max = stock.dailyNum > canBuy ? (int)Math.Floor(canBuy) : stock.dailyNum;
            }
            else
            {
                // The sell limit is the number of shares held.
                max = stock.haveNum;
            }

            if (num > max)
            {
                num = max;
            }

            SetTotalMoney(num * price);
            labNum.text = num.ToString();
            if (max != 0)
                sbChange.value = (float)num / (float)max;
        };

        labTitle.text = name;

        OnChangeValue = (value) =>
        {
            // Recomputes the same limit as SetNum, then scales it by the slider fraction and
            // truncates the result.
            long max = 0;
            if (isSell == false)
            {
                var canBuy = (player.GetAllUseMoney() / stock.sellPrice);
                max = stock.dailyNum > canBuy ? (int)Math.Floor(canBuy) : stock.dailyNum;
            }
            else
            {
                max = stock.haveNum;
            }
            num = (int)(max * value);
            SetTotalMoney(num * price);
            labNum.text = num.ToString();
        };

        labNum.text = num.ToString();
        OnRefresh = () =>
        {
            // price follows the stock's current sellPrice. OnRefresh runs before ShowView, so
            // price is already set when SetNum computes totals.
            price = stock.sellPrice;
            SetTotalMoney(num * price);
        };

        OnRefresh();
        ShowView();
    }

    /// <summary>
    /// Stock mode uses this to store total and write labConent followed by the formatted amount
    /// into labTotal.
    /// </summary>
    public void DefaultSetTotalMoney(double money)
    {
        total = money;
        labTotal.text = labConent + money.ToUnitString();
    }

    /// <summary>
    /// Stops any repeat from a held button when the popup is disabled, so stepping does not
    /// continue while hidden.
    /// </summary>
    public void OnDisable()
    {
        TickManage.DeaultTick.ClearInvoke(ChangeNum);
        ChangeNum = null;
    }


    public void ShowSetBackTime()
    {
        Commpanylab.SetActive(false);
        labTitle.text = "时间机器";
        // The lambdas below capture this local num, not the field. Confirming therefore uses the
        // days chosen in this mode, and the field num is left untouched.
        int num = 0;
        showtype = 1;
        // labTotal shows a fixed label here. SetTotalMoney is not rebound, and none of these
        // lambdas call it.
        labTotal.text = "回溯天数:";
        numofOne = 1;
        numofTen = 10;
        btnAdd1.transform.GetChild(0).GetComponent<Text>().text = "+1";
        btnAdd10.transform.GetChild(0).GetComponent<Text>().text = "+10";
        btnMinus1.transform.GetChild(0).GetComponent<Text>().text = "-1";
        btnMinus10.transform.GetChild(0).GetComponent<Text>().text = "-10";
        var player = GetObject<PlayerInfo>();

        OnConfirm = () =>
        {


            // Goes back num days, then refreshes the main views.
            player.GotoTenDayLast(num);

            GameCenter.Single.RefeshView();
        };

        SetNum = (i) =>
        {
            num += i;
            if (num < 0)
            {
                num = 0;
            }

            int max = 0;
                // The limit is the day count returned by GetBankDays.
                max = player.GetBankDays();
            

            if (num > max)
            {
                num = max;
            }

            labNum.text = num.ToString();
            if (max != 0)
                sbChange.value = (float)num / (float)max;
        };

        

        OnChangeValue = (value) =>
        {
            long max = 0;

                max = player.GetBankDays();
           
            num = (int)(max * value);
            
            labNum.text = num.ToString();
        };

        labNum.text = num.ToString();
        // Nothing in this mode depends on price, so the refresh does nothing.
        OnRefresh = () =>
        {
            
        };

        OnRefresh();
        ShowView();
    }


}
