/*
 * Runs a tutorial overlay. ShowGuide advances the player's guide step, then StartShowGuide shows
 * the overlay, pauses the game, puts the shader's opening at the target's centre in canvas space
 * and starts a pulsing size animation. Pointer events on the overlay are raycast again and
 * forwarded only to the target. A click that reaches the target hides the overlay and resumes
 * play. The material values _Center, _SilderX and _SilderY carry the state from setup to the
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Guide : BaseGmManage, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private Vector3[] corners = new Vector3[4];
    private Vector4 center;
    private Material material;
    private float diameter;
    private float current;
    private Image target;
    private Canvas canvas;

    private RectTransform currentTrage;
    public RectTransform rect;
    /// <summary>
    /// `currentX` and `currentY` hold the opening's current half-width and half-height sent to the
    /// shader.
    /// </summary>
    private float currentX;
    private float currentY;
    private PlayerInfo play;
    private float xVelocity;
    private float yVelocity;

    private int clickNum;
    private bool isPass;
    /// <summary>
    /// Registers with GM and then hides itself, so ShowGuide can find it while it is inactive; the
    /// root object must carry the Canvas.
    /// </summary>
    private void Awake()
    {
        canvas = transform.root.GetComponent<Canvas>();
        material = transform.GetComponent<Image>().material;
        ObjectManage.GM.AddGameObject(this);
        gameObject.SetActive(false);
    }
    public void ShowGuide(RectTransform rect)
    {
        if (play == null) play = GetObject<PlayerInfo>();
        play.unLockManage.StepGuide();
        StartShowGuide(rect);
    }
    private void StartShowGuide(RectTransform rect)
    {

        gameObject.SetActive(true);
        transform.GetComponent<Image>().enabled = true;
        rect.GetWorldCorners(corners);
        // GetWorldCorners orders corners bottom-left, top-left, top-right, bottom-right; with x
        // 100 and 300 the centre x is 200.
        float x = corners[0].x + (corners[3].x - corners[0].x) / 2f;
        float y = corners[0].y + (corners[1].y - corners[0].y) / 2f;
        Vector3 pos = new Vector3(x, y, 0);
        Vector2 posinCanvas = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, pos, canvas.GetComponent<Camera>(), out posinCanvas);
        pos = new Vector4(posinCanvas.x, posinCanvas.y, 0, 0);
        material.SetVector("_Center", pos);
        clickNum = 0;
        isPass = false;
        currentTrage = rect;
        // The opening starts as large as the whole canvas and then shrinks onto the target.
        currentX = (canvas.transform as RectTransform).sizeDelta.x;
        currentY = (canvas.transform as RectTransform).sizeDelta.y;
        material.SetFloat("_SilderX", currentX);
        material.SetFloat("_SilderY", currentY);
        GameCenter.Single.StopGame();
        // Stops any earlier animation so two coroutines never write the same material values.
        StopAllCoroutines();
        StartCoroutine(PlayAnim());


    }
    /// <summary>
    /// Eases the opening to the target's half size plus 5 over about 0.3 s. Once it settles, it
    /// widens to half size plus 20 over about 0.1 s, then repeats. For a 100-wide target this is
    /// 55, then 70. The coroutine never exits by itself.
    /// </summary>
    private IEnumerator PlayAnim()
    {
        while (true)
        {
            yield return 0;
            float valueX = Mathf.SmoothDamp(currentX, currentTrage.sizeDelta.x * 0.5f + 5, ref xVelocity, 0.3f);
            float valueY = Mathf.SmoothDamp(currentY, currentTrage.sizeDelta.y * 0.5f + 5, ref yVelocity, 0.3f);
            // The step counts as settled when SmoothDamp no longer changes either value.
            if (!Mathf.Approximately(valueX, currentX) || !Mathf.Approximately(valueY, currentY))
            {
                currentX = valueX;
                material.SetFloat("_SilderX", currentX);
                currentY = valueY;
                material.SetFloat("_SilderY", currentY);
            }
            else
            {
                while (true)
                {
                    yield return 0;
                    valueX = Mathf.SmoothDamp(currentX, currentTrage.sizeDelta.x * 0.5f + 20, ref xVelocity, 0.1f);
                    valueY = Mathf.SmoothDamp(currentY, currentTrage.sizeDelta.y * 0.5f + 20, ref yVelocity, 0.1f);
                    if (!Mathf.Approximately(valueX, currentX) || !Mathf.Approximately(valueY, currentY))
                    {
                        currentX = valueX;
                        material.SetFloat("_SilderX", currentX);
                        currentY = valueY;
                        material.SetFloat("_SilderY", currentY);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }
    private Vector2 WordToCanvasPos(Canvas canvas, Vector3 world)
    {
        var pos = new Vector2(world.x, world.y);

        return pos;
    }

    /// <summary>
    /// PassEvent sets isPass when the target is hit, so this same click can close the overlay.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        isPass = false;
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
        if (isPass)
        {
            gameObject.SetActive(false);
            GameCenter.Single.PlayGame();
        }
        else
        {
            clickNum++;
            // After ten clicks that miss, the overlay hides and play resumes.
            if (clickNum == 10)
            {
                clickNum = 0;
                gameObject.SetActive(false);
                GameCenter.Single.PlayGame();
            }
        }

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }
    /// <summary>
    /// Skips the overlay's own hit and forwards only to a result that is exactly the target object,
    /// not its children. isPass is set before Execute, and the loop stops after the first handled
    /// event.
    /// </summary>
    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            if (current != results[i].gameObject)
            {
                if (currentTrage.gameObject == results[i].gameObject)
                {
                    isPass = true;
                    bool isPointEvent = ExecuteEvents.Execute(results[i].gameObject, data, function);
                    if (isPointEvent) return;
                }
            }
        }
    }
}
