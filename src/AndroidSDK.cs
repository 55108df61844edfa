/*
 * The game's bridge to the ad SDK: GameCenter adds it and initialises the SDK with initSDK, BarPanel
 * asks for a rewarded ad with ShowScene and hears through OnAdAward, with the SDK's report, when
 * the ad has been watched.
 */
using System;
using UnityEngine;
using YJSDK;

public class AndroidSDK : MonoBehaviour
{
    static AndroidSDK single;
    public Action<string> OnAdAward;

    public static AndroidSDK GetSinagle()
    {
        return single;
    }

    private void Awake()
    {
        single = this;
    }

    public void initSDK()
    {
        YJSDKManager.Init();
    }

    /// <summary>
    /// Shows the rewarded ad of eventId in the given screen rect.
    /// </summary>
    public void ShowScene(string eventId, string x, string y, string width, string height)
    {
        YJSDKManager.ShowRewardedAd(eventId, (string json) =>
        {
            if (this != null && OnAdAward != null)
            {
                OnAdAward(json);
            }
        });
    }
}
