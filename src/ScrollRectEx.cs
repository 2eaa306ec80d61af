/*
 * ScrollRect subclass that records where each drag begins and keeps a ScrollRectExEvent ready for
 * listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// スクロールビュー拡張 
/// </summary>
public class ScrollRectEx : ScrollRect
{
    public ScrollRectExEvent Event;

    protected Vector2 _startPos = Vector2.zero;
    
    private const float MAX_DISTANCE = 20f;
    
    void Start()
    {
        base.Start();
        
        // An Event assigned in the inspector is kept; only a null one is replaced with a new
        // instance.
        if (Event == null) {
            Event = new ScrollRectExEvent();
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        _startPos = eventData.position;
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
    }
}
