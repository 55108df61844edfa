/*
 * Base for popup windows. Init caches or adds a CanvasGroup, records the root canvas rect and the
 * rest position, and creates the static callback stack, so it must run before any show. ShowView
 * plays the shared sound, shows the dimming mask, animates in by uiType and pushes the mask-click
 * callback onto a stack shared by all popups. HideView animates out, deactivates the window and
 * mask when the tween completes, pops that stack and rebinds the mask click to the new top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 弹窗UI基础类
/// </summary>
public class PopupUIbase : BaseGmManage {

    /// <summary>
    /// With none, ShowView and HideView switch the window instantly, without tweens.
    /// </summary>
    public PopupUIbase.type uiType = PopupUIbase.type.none;//窗口类型
    [SerializeField]
    public static Sprite maskSprite;//遮罩图片
    private CanvasGroup canvas;////弹出窗口的Canvas控制器
    public Button mask;////遮罩按钮
    private System.Action hideAction;//隐藏回调方法
    private System.Action showAction;//显示回调方法
    /// <summary>
    /// Blocks repeated show or hide calls, and tween completion callbacks check it to detect a
    /// reopen that happened meanwhile.
    /// </summary>
    private bool isShow = false;////窗口状态
    public bool isPlayPageMusic = true;
    public static AudioClip popMusic = null;
    /// <summary>是否把Mask放置在弹窗的子级目录标记（true：作为子级目录，false：作为弹窗的父级）</summary>
    public bool maskIsChild = false;

    private Color maskColor = new Color(0, 0, 0, 0.7f);//自定义遮罩颜色
    /// <summary>
    /// Each ShowView pushes one entry and each HideView pops one, so the top belongs to the most
    /// recently shown window when windows close in reverse order of opening.
    /// </summary>
    public static Stack<System.Action> actionStack;//操作方法栈
    /// <summary>
    /// Its sizeDelta gives both the slide distance and the size of a created mask.
    /// </summary>
    public RectTransform rootRect;
    /// <summary>
    /// World rest position captured in Init; slides start from an offset of it and end on it.
    /// </summary>
    private Vector3 originalPos = Vector3.zero;
    /// <summary>
    /// Set only in CreatMaskToChild, so it stays (0,0,0) for a mask assigned in the Inspector.
    /// </summary>
    private Vector3 maskPos = new Vector3();

    /// <summary>
    /// When false, SetMaskActive does nothing and HideView skips rebinding the mask click.
    /// </summary>
    public bool isHaveMask = true;
    public void SetType(PopupUIbase.type t)
    {
        uiType = t;
    }
    public System.Action OnClickMask;
    public override void Init()
    {
        if (gameObject.GetComponent<CanvasGroup>() == null)
        {
            canvas = gameObject.AddComponent<CanvasGroup>();
        }
        else
        {
            canvas = gameObject.GetComponent<CanvasGroup>();
        }

        rootRect = transform.root.GetComponent<RectTransform>();
        originalPos = this.transform.position;

        if (actionStack == null)
        {
            actionStack = new Stack<System.Action>();
        }

    }

    public void OnAddGM()
    {

    }

    /// <summary>
    /// Two frames after showing, a mask that sits after the window among its siblings is moved back
    /// to the window's index, which pushes the window after it so the window draws on top again.
    /// </summary>
    IEnumerator JudgeMaskIndex()
    {
        if (isHaveMask && !maskIsChild)
        {
            yield return 0;
            yield return 0;
            if (mask.transform.GetSiblingIndex() > transform.GetSiblingIndex())
            {
                mask.transform.SetSiblingIndex(transform.GetSiblingIndex());
            }
        }

    }
    /// <summary>
    /// 显示操作
    /// </summary>
    public override void ShowView()
    {
        // This comes before the isShow guard, so the sound plays on every call, even when the
        // window is already open.
        if (isPlayPageMusic && popMusic != null)
        {
            MusicManage.Single.AddMuicPlay(popMusic, MusicType.Default);
        }


        if (isShow)
        {
            return;
        }

        isShow = true;
        // isShow is already true here, so any hide completion callback that runs after this point
        // sees it and leaves the window active.
        transform.DOComplete();
        SetMaskActive(true);
        gameObject.SetActive(true);
        // The window stays transparent and ignores input until the opening fade finishes.
        canvas.alpha = 0;
        canvas.interactable = false;

        switch (uiType)
        {
            case type.normal:
                canvas.DOFade(1, 0.3f).OnComplete(() => {

                    canvas.interactable = true;
                    if (showAction != null)
                    {
                        showAction();
                    }
                });
                break;
            case type.popup:
                // Starts at half size and grows to full with OutBack overshoot over 0.2 seconds.
                transform.localScale = new Vector3(0.5f, 0.5f, 1);
                transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    canvas.interactable = true;
                    if (showAction != null)
                    {
                        showAction();
                    }
                });
                break;
            case type.top:
                // The window is offset only from its exact rest position, so one caught mid-slide
                // continues from where it is; with originalPos.y at 540 and a root height of 1080,
                // it starts at 1620 and slides down to 540.
                if (transform.position == originalPos)
                {
                    transform.position += new Vector3(0, rootRect.sizeDelta.y);
                }
                transform.DOMoveY(originalPos.y, 0.2f).SetEase(Ease.OutBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    canvas.interactable = true;
                    if (showAction != null)
                    {
                        showAction();
                    }
                });
                break;

            case type.bottom:
                // Mirror of top: the window starts one root height below and rises into place.
                if (transform.position == originalPos)
                {
                    transform.position -= new Vector3(0, rootRect.sizeDelta.y);
                }
                transform.DOMoveY(originalPos.y, 0.2f).SetEase(Ease.OutBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    canvas.interactable = true;
                    if (showAction != null)
                    {
                        showAction();
                    }
                });
                break;
            case type.left:
                if (transform.position == originalPos)
                {
                    transform.position -= new Vector3(rootRect.sizeDelta.x, 0);
                }
                transform.DOMoveX(originalPos.x, 0.2f).SetEase(Ease.OutBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    canvas.interactable = true;
                    if (showAction != null)
                    {
                        showAction();
                    }
                });
                break;
            case type.right:
                if (transform.position == originalPos)
                {
                    transform.position += new Vector3(rootRect.sizeDelta.x, 0);
                }
                transform.DOMoveX(originalPos.x, 0.2f).SetEase(Ease.OutBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    canvas.interactable = true;
                    if (showAction != null)
                    {
                        showAction();
                    }
                });
                break;
            default:
                canvas.alpha = 1;
                gameObject.SetActive(true);
                canvas.interactable = true;
                if (showAction != null)
                {
                    showAction();
                }
                break;
        }

        // An entry is pushed on every successful show, even a null one, to match the single Pop in
        // HideView; += builds a new delegate, so OnClickMaskCallback additions made later are
        // missing from this entry.
        actionStack.Push(OnClickMask);
        // Stops an earlier JudgeMaskIndex on this component before starting a fresh one.
        StopAllCoroutines();
        StartCoroutine(JudgeMaskIndex());

    }

    /// <summary>
    /// 设置遮罩状态
    /// </summary>
    /// <param name="bo"></param>
    public virtual void SetMaskActive(bool bo)
    {
        if (!isHaveMask)
        {
            return;
        }

        // A missing mask is built on demand when showing, and hiding with no mask does nothing.
        if (mask == null && bo)
        {
            CreatMaskToChild();
        }
        else if (mask == null && !bo)
        {
            return;
        }

        mask.gameObject.SetActive(bo);
        if (bo)
        {
            if (maskIsChild)
            {
                // As the first child, the mask draws beneath all of the window's own content.
                mask.transform.SetParent(transform, false);
                mask.transform.SetAsFirstSibling();

            }
            else
            {
                // When the mask lands after the window, taking the window's index shifts the
                // window one later: with the window at 3, the mask ends at 3 and the window at 4,
                // so the mask draws behind it.
                mask.transform.SetParent(transform.parent, false);
                mask.transform.SetSiblingIndex(transform.GetSiblingIndex());
                if (mask.transform.GetSiblingIndex() > transform.GetSiblingIndex())
                {
                    mask.transform.SetSiblingIndex(transform.GetSiblingIndex());
                }
            }
            // Old listeners are cleared so repeated shows don't stack handlers; the lambda reads
            // OnClickMask at click time but is added only if a callback existed at show time.
            mask.onClick.RemoveAllListeners();
            if (OnClickMask != null)
            {
                mask.onClick.AddListener(() => {
                    OnClickMask();
                });
            }
            // Restores the world position recorded at creation, since SetParent with false keeps
            // only local values.
            mask.transform.position = maskPos;
        }
        else
        {
            // A hidden mask is moved out to the scene root and loses its click handlers.
            mask.transform.SetParent(null, false);
            mask.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// 创造遮罩图片到子级目录下
    /// </summary>
    public void CreatMaskToChild()
    {
        // Builds an Image with a Button named UI_Mask, sizes it to the root canvas, centers it
        // under the root and records its world position for SetMaskActive.
        Image img = new GameObject().AddComponent<Image>();
        mask = img.gameObject.AddComponent<Button>();
        mask.gameObject.name = "UI_Mask";
        img.rectTransform.sizeDelta = rootRect.sizeDelta;
        img.rectTransform.anchoredPosition = Vector2.zero;
        img.rectTransform.SetParent(rootRect.transform, false);
        maskPos = new Vector3();
        maskPos.x = img.transform.position.x;
        maskPos.y = img.transform.position.y;
        maskPos.z = img.transform.position.z;
        img.sprite = maskSprite;
        img.color = maskColor;

    }

    /// <summary>
    /// 重写的隐藏窗口方法
    /// </summary>
    public override void HideView()
    {

        // Closing an already hidden window returns at once, so one show is never popped twice by
        // this window.
        if (!isShow)
        {
            return;
        }

        isShow = false;
        // Jumps any opening transform tween to its end, so the closing tween starts from the fully
        // shown state.
        transform.DOComplete();
        switch (uiType)
        {
            case type.normal:
                canvas.interactable = false;
                canvas.DOFade(0, 0.3f).OnComplete(() => {

                    // A ShowView during the fade sets isShow again, so this callback then leaves
                    // the window open.
                    if (!isShow)
                    {
                        canvas.interactable = true;
                        SetMaskActive(false);
                        gameObject.SetActive(false);
                    }
                });
                break;
            case type.popup:
                canvas.interactable = false;
                // Shrinks to half size with InBack, then restores scale one before deactivating.
                transform.DOScale(new Vector3(0.5f, 0.5f, 1), 0.2f).SetEase(Ease.InBack).OnComplete(() => {

                    if (!isShow)
                    {
                        transform.localScale = Vector3.one;
                        gameObject.SetActive(false);
                        SetMaskActive(false);
                    }
                });
                canvas.DOFade(0, 0.2f);

                break;
            case type.top:
                // Slides one root height upward; on completion, unless the window was reopened, it
                // snaps back to originalPos so the next ShowView's offset check applies again.
                canvas.interactable = false;
                transform.DOMoveY(originalPos.y + rootRect.sizeDelta.y, 0.2f).SetEase(Ease.InBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    if (!isShow)
                    {
                        if (transform.position != originalPos)
                        {
                            transform.position = originalPos;
                        }
                        gameObject.SetActive(false);
                        SetMaskActive(false);
                    }
                });
                break;
            // Same pattern as top, sliding one root height down.
            case type.bottom:
                canvas.interactable = false;
                transform.DOMoveY(originalPos.y - rootRect.sizeDelta.y, 0.2f).SetEase(Ease.InBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    if (!isShow)
                    {
                        if (transform.position != originalPos)
                        {
                            transform.position = originalPos;
                        }
                        gameObject.SetActive(false);
                        SetMaskActive(false);
                    }
                });
                break;
            // Same pattern, sliding one root width left; right slides the same width to the right.
            case type.left:
                canvas.interactable = false;
                transform.DOMoveX(originalPos.x - rootRect.sizeDelta.x, 0.2f).SetEase(Ease.InBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    if (!isShow)
                    {
                        if (transform.position != originalPos)
                        {
                            transform.position = originalPos;
                        }
                        gameObject.SetActive(false);
                        SetMaskActive(false);
                    }
                });
                break;
            case type.right:
                canvas.interactable = false;
                transform.DOMoveX(originalPos.x + rootRect.sizeDelta.x, 0.2f).SetEase(Ease.InBack);
                canvas.DOFade(1, 0.2f).OnComplete(() => {

                    if (!isShow)
                    {
                        if (transform.position != originalPos)
                        {
                            transform.position = originalPos;
                        }
                        gameObject.SetActive(false);
                        SetMaskActive(false);
                    }
                });
                break;
            default:
                SetMaskActive(false);
                gameObject.SetActive(false);
                break;
        }
        // Runs immediately, before any closing animation ends.
        if (hideAction != null)
        {
            hideAction();
        }
        // Pop takes the top entry without checking which window pushed it.
        actionStack.Pop();
        if (actionStack.Count > 0)
        {
            // While other windows stay open, this window's mask is rebound to the callback now on
            // top, and the lambda peeks at the stack again at click time.
            if (isHaveMask)
            {
                mask.onClick.RemoveAllListeners();
            }
            if (isHaveMask && actionStack.Peek() != null)
            {
                mask.onClick.AddListener(() => {

                    actionStack.Peek()();
                });
            }
        }


    }


    /// <summary>
    /// 注册隐藏回调方法
    /// </summary>
    /// <param name="temp"></param>
    public void OnHideViewCallback(System.Action temp)
    {
        // Replaces any earlier hide callback.
        this.hideAction = temp;
    }

    /// <summary>
    /// 注册显示回调方法
    /// </summary>
    /// <param name="temp"></param>
    public void OnShowViewCallback(System.Action temp)
    {
        // Adds to earlier show callbacks instead of replacing them.
        this.showAction += temp;
    }


    /// <summary>
    /// 注册点击遮罩回调方法
    /// </summary>
    /// <param name="temp"></param>
    public void OnClickMaskCallback(System.Action temp)
    {
        // Combined with earlier callbacks, and reaches the mask from the next ShowView on.
        this.OnClickMask += temp;
    }
    /// <summary>
    /// 窗口类型
    /// </summary>
    public enum type
    {
        /// <summary>
        /// none switches instantly, normal fades over 0.3 seconds, popup scales and fades over 0.2,
        /// and each edge type slides in from and out to that side over 0.2.
        /// </summary>
        none, normal, popup, top, bottom, left, right
    }
    public virtual void OnDestroy()
    {
        // Destroys the mask's object with the window, wherever the mask sits.
        if (mask != null)
        {
            Destroy(mask.gameObject);
        }
    }
}
