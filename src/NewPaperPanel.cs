/*
 * Shows a paper's title and date, with an issue number of startShape plus the days elapsed since
 * Unit.StartTime.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;

public class NewPaperPanel : MonoBehaviour {
    public int startShape;
    public Text labtitle;
    public Text labtime;
	public void InitShow(NewPaperData data)
    {
        labtitle.text = data.title;
        labtime.text = data.time.ToCnString() + "  第"+(startShape+ (data.time - Unit.StartTime).TotalDays)+"期";
    }

}
