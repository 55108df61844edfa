/*
 * Draws one race entry in two forms: a runner row with its grade and finishing place, and a
 * betting row with number, stake and odds. The mask dims runners placed outside the top three, and
 * SetIsWin dims betting rows that lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseItem : BaseGmManage
{
    private Text labNum;
    private Text labMoney;
    private Text labObbs;
    private ButtonExtend btnClick;
    private GameObject mask;
    public bool canClick;

    private SaveDataPacket.HorseData horseData;

    public override void Init()
    {
        base.Init();
        labNum = transform.Find("num").GetComponent<Text>();
        labMoney = transform.Find("money").GetComponent<Text>();
        btnClick = transform.GetComponent<ButtonExtend>();
        labObbs = transform.Find("odds").GetComponent<Text>();
        mask = transform.Find("mask").gameObject;
    }

    public void InitShow(SaveDataPacket.RobotoData robot, PlayerInfo play, int nowSkip,int rank)
    {
        labNum.text = robot.Name;
        // nowSkip 0 shows a waiting caption with no place and no mask.
        if (nowSkip == 0)
        {
            labMoney.text = "准备中...";
            labObbs.text = "";
            mask.SetActive(false);
        }
        else
        {
            labMoney.text = robot.Grade.ToString("F0");
            labObbs.text = (rank + 1).ToString();

            // rank is zero-based: ranks 0 to 2 display as places 1 to 3 and stay unmasked, and any
            // other rank is masked.
            if (rank >= 0 && rank < 3)
            {
                mask.SetActive(false);
            }
            else
            {
                mask.SetActive(true);
            }
        }   
    }

    public void InitShow(SaveDataPacket.HorseData horseData, PlayerInfo play)
    {
        // Num is zero-based and padded to two digits, so Num 4 shows as 05.
        labNum.text = (horseData.Num + 1).ToString("D2");
        if (horseData.BuyNum == 0)
        {
            labMoney.text = "未下注";
        }
        else
        {
            labMoney.text = horseData.BuyNum.ToUnitString() + "注";
        }
        // Odds keep one decimal, so odds of 3 show as 3.0.
        labObbs.text = "赔率:" + horseData.Odds.ToString("F1");

        btnClick.onClick_RemoveAllListener();
        btnClick.onClick_AddListener(() => {
            if (canClick)
            {
            }

        });
        mask.SetActive(false);
    }

    public void SetIsWin(bool isWin)
    {
        mask.SetActive(!isWin);
    }
}
