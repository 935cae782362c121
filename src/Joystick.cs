/*
 * Turns pointer presses and drags on a UI background into a 2D input vector no longer than 1 and
 * moves the handle to match. Pressing down runs the same calculation as a drag, so a tap gives
 * input at once, and releasing sets both the vector and the handle back to zero. Horizontal and
 * Vertical expose the two components.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    [Header("Components")]
    public RectTransform background;
    public RectTransform handle;

    [Header("Options")]
    [Range(0, 2)]
    public float handleLimit = 1;

    [HideInInspector]
    public Vector2 inputVector = Vector2.zero;

    public float Horizontal
    {
        get { return inputVector.x; }
    }
    public float Vertical
    {
        get { return inputVector.y; }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        // The pointer from the background's centre, in half sizes, at most 1 long.
        Vector2 direction = eventData.position - (Vector2)background.position;
        inputVector = new Vector2(direction.x / (background.sizeDelta.x / 2), direction.y / (background.sizeDelta.y / 2));
        // Example with a 200 by 200 background: a pointer 150 right of centre gives 150 / 100 =
        // 1.5, which is normalized to (1, 0).
        inputVector = inputVector.magnitude > 1 ? inputVector.normalized : inputVector;
        // The handle offset scales back to pixels and then by handleLimit: (1, 0) becomes 100 at
        // handleLimit 1, or 50 at 0.5.
        handle.anchoredPosition = new Vector2(inputVector.x * background.sizeDelta.x / 2, inputVector.y * background.sizeDelta.y / 2) * handleLimit;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        inputVector = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }
}
