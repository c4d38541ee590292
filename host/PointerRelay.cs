using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A touch button's pointer-down and pointer-up entries, as the scene file would wire them.</summary>
public class PointerRelay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action down, up;
    public void OnPointerDown(PointerEventData eventData) { if (down != null) down(); }
    public void OnPointerUp(PointerEventData eventData) { if (up != null) up(); }
}
