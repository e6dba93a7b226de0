/*
 * Chat element that exposes its click chat through a public ShowChat.
 */
using UnityEngine;

public class ChatElement_FHDX_FHGZ : ChatElement
{
    /// <summary>
    /// 只有全局聊天会使用这个
    /// </summary>
    public void ShowChat()
    {
        OnClickChat();
    }
}
