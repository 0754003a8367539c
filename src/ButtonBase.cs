/*
 * Declares a callback signature that receives the GameObject raising the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void ButtonEvent(GameObject sender);
