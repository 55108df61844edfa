/*
 * Scrollbar that sets isDrag when a drag begins and clears it on pointer release, after the base
 * handling runs.
 */
using DG.Tweening;
using UnityEngine.EventSystems;

public class ScrollBarExtend : UnityEngine.UI.Scrollbar
{
    public bool isDrag;
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        isDrag = true;
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        isDrag = false;
    }
}
