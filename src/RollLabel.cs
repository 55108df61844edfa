/*
 * A clickable label that puts the same text, cut to 27 characters plus dots, into two Text
 * children and forwards its ButtonExtend click to OnClick. Roll scrolls the label left by speed
 * times frame time each frame and wraps it back to the margin once it has passed the panel width,
 * the label width and two margins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class RollLabel : MonoBehaviour {
    private Text label;
    private Text labelB;
    private RectTransform rollrect;
    private RectTransform rect;
    private Coroutine rolling;
    private ButtonExtend btnBg;
    public UnityAction OnClick;
    float moreLenght = 10f;
    // Use this for initialization
    void Awake () {
        label = transform.Find("label").GetComponent<Text>();
        labelB = transform.Find("progress/labTimeW").GetComponent<Text>();
        labelB.text = string.Empty;
        label.text = string.Empty;
        rollrect = label.GetComponent<RectTransform>();
        rect = transform.GetComponent<RectTransform>();
        btnBg = transform.GetComponent<ButtonExtend>();

        btnBg.onClick_AddListener(() =>
        {
            // OnClick must be assigned before the first click.
            OnClick();
        });
    }

    public void SetRollLabel(string text,float speed = 10f)
    {
        // Example: a 30-character text becomes its first 27 characters followed by seven dots, 34
        // characters in all.
        if (text.Length > 27)
        {
            text = text.Substring(0, 27);
            text += ".......";
        }
        label.text = text;
        labelB.text = text;
    }
    IEnumerator Roll(float speed)
    {

        while (true)
        {
            yield return 0;
            // Example: a panel 200 wide, a label 150 wide and a margin of 10 wrap at x <= -370,
            // back to x = 10.
            if(rollrect.anchoredPosition.x <= -(rect.rect.size.x + rollrect.sizeDelta.x + moreLenght + moreLenght))
            {
                rollrect.anchoredPosition = new Vector2(moreLenght,0);
            }
            rollrect.anchoredPosition = new Vector2(rollrect.anchoredPosition.x - speed * Time.deltaTime,0);
        }
     
    }


    private void OnDestroy()
    {
        if (rolling != null)
            StopCoroutine(rolling);
    }
}
