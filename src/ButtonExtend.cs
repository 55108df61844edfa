/*
 * Button that plays a click sound through MusicManage on every click, using its own clip when set
 * and otherwise the shared static one. It also raises separate pointer-down and pointer-up events,
 * with leaving the button counted as a release.
 */
using UnityEngine.UI;

[UnityEngine.AddComponentMenu("UI/ButtonExtend", 10)]
public class ButtonExtend : UnityEngine.UI.Button
{
    [UnityEngine.SerializeField]
    public static UnityEngine.AudioClip gnaeralAc;
    public ButtonClickedEvent OnPointDown;
    public ButtonClickedEvent OnPointUp;
    [UnityEngine.SerializeField]
    public UnityEngine.AudioClip selfAc;
    [System.NonSerialized]
    public bool isPlay = true;
    protected override void Awake()
    {
        base.Awake();
        // Added in Awake, so this sound listener comes before any listener registered later.
        onClick.AddListener(() =>
        {
            if (isPlay)
            {
                // Setting isPlay to false silences only this listener.
                MusicManage.Single.AddMuicPlay(selfAc == null ? gnaeralAc : selfAc, MusicType.Default);
            }
        });
    }
    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        OnPointDown.Invoke();
    }

    public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        OnPointUp.Invoke();
    }

    /// <summary>
    /// Raises the release event so a press dragged off the button still ends.
    /// </summary>
    public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        OnPointUp.Invoke();
    }
    /// <summary>
    /// RemoveAllListeners also drops the sound listener, so one is re-added; unlike the Awake one,
    /// it plays regardless of isPlay.
    /// </summary>
    public void onClick_RemoveAllListener()
    {
        onClick.RemoveAllListeners();
        onClick.AddListener(() =>
        {
            MusicManage.Single.AddMuicPlay(selfAc == null ? gnaeralAc : selfAc, MusicType.Default);
        });
    }
    public void onClick_AddListener(UnityEngine.Events.UnityAction call)
    {
        onClick.AddListener(call);
    }
    public void onClick_RemoveListener(UnityEngine.Events.UnityAction call)
    {
        onClick.RemoveListener(call);
    }
}
