/*
 * A popup that lists the player's messages, newest first. ShowView caches PlayerInfo and then
 * refreshes. RefreshView does nothing while the panel is inactive. Otherwise it hides the pooled
 * items, creates one Text per message walking the list from the end, and waits a frame before
 * re-laying out the content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessagePanel : PopupUIbase {
    ItemManage itemManage;
    PlayerInfo play;
    public override void Init()
    {
        base.Init();
        itemManage = new ItemManage(transform.Find("Scroll View/Viewport").Find("Content/Text").gameObject);
        // Clicking the mask outside the panel closes it.
        OnClickMaskCallback(() => { HideView(); });
    }

    public override void ShowView()
    {
        if (play == null)
            play = GetObject<PlayerInfo>();

        base.ShowView();
        RefreshView();
    }

    public override void RefreshView()
    {
        if (!gameObject.activeSelf) return;
        itemManage.HideAll();
        base.RefreshView();
        for (int i = play.message.message.Count - 1; i >= 0; i--)
        {
            Text text = itemManage.Instantiate<Text>();
            text.text = MessageManage.MessageToString(play.message.message[i]);
            text.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        }
        StartCoroutine(layOut());
    }

    IEnumerator layOut()
    {
        // Waits one frame so the new text sizes settle before the parent vertical layout group
        // recomputes positions.
        yield return 0;
        itemManage.prefabItem.transform.parent.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
    }

    private void OnDestroy()
    {
        if (itemManage != null)
            itemManage.ClearAll();
    }
}
