using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The handlers are empty, so inputVector stays zero unless a subclass overrides them and writes
/// it.
/// </summary>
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

    /// <summary>
    /// Horizontal and Vertical just expose inputVector's axes.
    /// </summary>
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
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }
}
