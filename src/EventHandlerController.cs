/*
 * Forwards the EventSystem's drag, end-drag and pointer-down callbacks on this object to the
 * UnityEvents onDrag, onEndDrag and onDown, without passing on the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class EventHandlerController : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler
{
	public UnityEvent onDrag = new UnityEvent();
	public UnityEvent onEndDrag = new UnityEvent();
	public UnityEvent onDown = new UnityEvent();
	public UnityEvent onUp = new UnityEvent();

	void Start()
	{
		
	}

	void Update()
	{
		
	}

	public void OnDrag(PointerEventData eventData)
	{
		this.onDrag.Invoke();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this.onEndDrag.Invoke();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		this.onDown.Invoke();
	}
}
