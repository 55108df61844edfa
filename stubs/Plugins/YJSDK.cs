/*
 * Stand-in for the ad SDK (namespace YJSDK): it initialises, and shows a rewarded ad for a scene id
 * by showing nothing and reporting the ad as watched, through the callback given to it, on a later
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YJSDK
{
    public class YJSDKManager : MonoBehaviour
    {
        private static YJSDKManager manager;
        private readonly List<(float, Action)> due = new List<(float, Action)>();

        public static void Init()
        {
            if (manager == null)
            {
                GameObject go = new GameObject("[YJSDK]");
                DontDestroyOnLoad(go);
                manager = go.AddComponent<YJSDKManager>();
            }
        }

        /// <summary>Reports the rewarded ad of sceneId as watched on the next frame.</summary>
        public static void ShowRewardedAd(string sceneId, Action<string> onReward)
        {
            Init();
            manager.due.Add((Time.time, () => onReward("{\"scene\":\"" + sceneId + "\",\"result\":\"watched\"}")));
        }

        private void Update()
        {
            foreach ((float, Action) entry in due.ToArray())
            {
                if (entry.Item1 < Time.time)
                {
                    due.Remove(entry);
                    entry.Item2();
                }
            }
        }
    }
}
