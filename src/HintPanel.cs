/*
 * Modal message popup that can stack messages. Each ShowHint call records the message on
 * ShowStack, rebuilds one button per label from a template, sets the title and text, and shows the
 * panel at once, so the newest message covers older ones. HideView drops the message on screen
 * and, if an older one is still stacked, shows it again. The two ShowHint overloads differ only in
 * whether an icon is loaded by index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using MellaZo;

public class HintPanel : PopupUIbase
{
    Text textHard;
    Text textContect;
    GameObject btnPrefab;

    List<GameObject> btns;
    Image imgMessage;

    /// <summary>
    /// The top entry is the message currently on screen. Entries below it wait to be shown again.
    /// </summary>
    public Stack<ShowContect> ShowStack;
    public HintPanel()
    {

    }


    /// <summary>
    /// Finds its children by fixed paths under "BG", so the prefab hierarchy must match. The panel
    /// starts hidden.
    /// </summary>
    public override void Init()
    {
        ShowStack = new Stack<ShowContect>();
        this.AddObject<HintPanel>(this);
        textHard = transform.Find("BG/Hand").GetComponent<Text>();
        textContect = transform.Find("BG/contect").GetComponent<Text>();
        // The first child of Buttons is the template. Clones are made from it, and the template
        // itself is never destroyed.
        btnPrefab = transform.Find("BG/Buttons").GetChild(0).gameObject;
        imgMessage = transform.Find("BG/icon").GetComponent<Image>();
        btns = new List<GameObject>();
        gameObject.SetActive(false);
        base.Init();
    }
    /// <summary>
    /// 显示文字消息
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="contect">文字</param>
    /// <param name="button">按钮名字</param>
    /// <param name="callBack">按钮回调</param>
    public void ShowHint(string title, string contect,string[]button,params UnityEngine.Events.UnityAction[] callBack)
    {
        // The index "-1" marks a text-only message, and HideView uses it to pick the matching
        // overload when it shows the message again.
        ShowContect show = new ShowContect()
        {   
            title = title,   
            index = "-1",
            contect = contect,
            button = button,
            callBack = callBack
        };
        ShowStack.Push(show);

        ClearButton();
        imgMessage.gameObject.SetActive(false);
        // callBack needs at least as many entries as button, because button i is wired to
        // callBack[i].
        for (int i = 0; i < button.Length; i++)
        {
            var temp = Instantiate(btnPrefab);
            btns.Add(temp);
            temp.gameObject.SetActive(true);
            temp.transform.SetParent(btnPrefab.transform.parent, false);
            temp.transform.GetChild(0).GetComponent<Text>().text = button[i];
            temp.GetComponent<ButtonExtend>().onClick.AddListener(callBack[i]);
        }
        textHard.text = title;
        // Regex.Unescape turns escape sequences stored in text, such as \n, into real characters.
        textContect.text = Regex.Unescape(contect);
        ShowView();
        // The outer layout is rebuilt one frame later, after the new buttons and text have been
        // sized.
        StartCoroutine(layOut());
        textContect.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }

    IEnumerator layOut()
    {
        yield return 0;
        transform.Find("BG").GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
    }

    public void ShowHint(string title,string index, string contect, string[] button, params UnityEngine.Events.UnityAction[] callBack)
    {
        ShowContect show = new ShowContect()
        {
            title = title,
            index = index,
            contect = contect,
            button = button,
            callBack = callBack
        };
        ShowStack.Push(show);
        ClearButton();
        imgMessage.sprite = GameCenter.Single.LoadMessageIcon(index);
        imgMessage.gameObject.SetActive(true);
        for (int i = 0; i < button.Length; i++)
        {
            var temp = Instantiate(btnPrefab);
            btns.Add(temp);
            temp.gameObject.SetActive(true);
            temp.transform.SetParent(btnPrefab.transform.parent, false);
            temp.transform.GetChild(0).GetComponent<Text>().text = button[i];
            temp.GetComponent<ButtonExtend>().onClick.AddListener(callBack[i]);
        }
        textHard.text = title;
        textContect.text = Regex.Unescape(contect);
        ShowView();
        StartCoroutine(layOut());
        textContect.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public override void HideView()
    {
        // Pops the message being closed. If an older one remains, it is popped as well and passed
        // to ShowHint, which pushes it back, so the stack does not grow. For example, with A under
        // B, hiding B leaves only A, shown again.
        if (ShowStack.Count > 0)
        {
            ShowStack.Pop();
        }
       
        ClearButton();
        base.HideView();
        if (ShowStack.Count > 0)
        {
          var temp=  ShowStack.Pop();
            if(temp.index=="-1")
            {
                ShowHint(temp.title, temp.contect, temp.button, temp.callBack);
            }
            else
            {
                ShowHint(temp.title, temp.index,temp.contect, temp.button, temp.callBack);
            }
        }
    }

    /// <summary>
    /// Destroys only the cloned buttons made by ShowHint and empties the list.
    /// </summary>
    public void ClearButton()
    {
        for (int i = 0; i < btns.Count; i++)
        {
            Destroy(btns[i]);
        }
        btns.Clear();
    }

}
