/*
 * Chat element whose public ShowChat runs the same chat path as a click.
 */
using UnityEngine;
using DG.Tweening;

public class ChatElement_FHD_FHGZ : ChatElement
{
    /// <summary>
    /// 只有全局聊天会使用这个
    /// </summary>
    public void ShowChat()
    {
        OnClickChat();
    }
}
