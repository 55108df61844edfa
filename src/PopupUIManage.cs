/*
 * Tracks open popups as a stack, with each popup parented under this object. AddChild hooks each
 * popup's show and hide callbacks: showing pushes the popup, and hiding removes it and re-enables
 * the mask of the highest remaining popup that has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupUIManage : BaseGmManage {
    const string UIPath = "Prefab/UI/Popup";
    public Stack<PopupUIbase> currentPopup;
    public void Awake()
    {
        Init();
        //弹出系统提示预制件
        ObjectManage.GM.AddGameObject<HintPanel>(MellaZo.LoadResource.LoadResourceByPath<HintPanel>(UIPath, gameObject));
        currentPopup = new Stack<PopupUIbase>();
    }

    public override void Init()
    {
        base.Init();
        ObjectManage.GM.AddGameObject(this);
    }

    public void AddChild<T>(T uiItem) where T : PopupUIbase
    {
        uiItem.transform.SetParent(transform, false);
        uiItem.OnShowViewCallback(() =>
        {           
            if (currentPopup.Count == 0)
            {
                currentPopup.Push(uiItem);
            }
            else if (!currentPopup.Peek().Equals(uiItem))
            {
                currentPopup.Push(uiItem);
            }
        });

        uiItem.OnHideViewCallback(() =>
        {
            if (currentPopup.Count <= 0)
            {
                Debug.LogError("Current PopupUI Count is 0");
                return;
            }
            // Where walks top to bottom and the Stack constructor pushes in sequence order, so
            // Reverse keeps the order: top-to-bottom C,B,A minus B gives A,C pushed, leaving C on
            // top.
            currentPopup = new Stack<PopupUIbase>(currentPopup.Where(popup => !popup.Equals(uiItem)).Reverse());
            Stack<PopupUIbase>.Enumerator enumerator = currentPopup.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.isHaveMask)
                {
                    enumerator.Current.SetMaskActive(true);
                    break;
                }
            }
        });
    }

    public T GetCurrentPopup<T>() where T : PopupUIbase
    {
        // Null when the stack is empty or the top popup is not a T.
        return currentPopup.Count > 0 ? currentPopup.Peek() as T : null;
    }

    public PopupUIbase GetCurrentPopup()
    {
        return currentPopup.Count > 0 ? currentPopup.Peek() : null;
    }

    public void HideAllPopupUI()
    {
        while (currentPopup.Count>0)
        {
            currentPopup.Pop().HideView();
        }
    }
}
