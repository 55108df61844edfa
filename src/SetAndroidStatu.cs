using UnityEngine;

public class SetAndroidStatu : MonoBehaviour
{
    [Tooltip("状态栏是否显示状态及通知")]
    public bool statusBar = false;
    [Tooltip("状态栏样式")]
    public AndroidStatusBar.States states = AndroidStatusBar.States.Visible;
    void Awake()
    {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidStatusBar.dimmed = !statusBar;
            AndroidStatusBar.statusBarState = AndroidStatusBar.States.Visible;
            AndroidStatusBar.statusBarState = states;
        }
#endif
    }
}
