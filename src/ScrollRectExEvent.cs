/*
 * Gives a concrete UnityEvent type whose listeners receive pointer event data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollRectExEvent : UnityEvent<PointerEventData>
{
}
