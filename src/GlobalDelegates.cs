/*
 * Declares shared callback signatures: a float easing function, sender-based item and message
 * events, and two handlers that receive a parsed JsonData response.
 */
using UnityEngine;
using LitJson;

public delegate float EaseFunction(float start, float end, float value);

public delegate void ItemEvent(GameObject sender);

public delegate void MessageReceivedHandler(object sender, string request);

public delegate void ResopnseHandler(JsonData response);

public delegate void ResopnseHandlerBool(JsonData response);
