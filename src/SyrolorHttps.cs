using UnityEngine;

/// <summary>
/// The HTTP helper that WeChatCallback adds to its object for its requests to WeChat; nothing calls it
/// yet, so it has no members.
/// </summary>
public class SyrolorHttps : MonoBehaviour
{
}
