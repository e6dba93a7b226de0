/*
 * Finds every ChatElement in the scene and initializes chat on those marked for
 * auto-initialization, keeping their text.
 */
using UnityEngine;

/// <summary>
/// 对话组件管理器
/// </summary>
public class ChatElementMananger:MonoBehaviour
{
    public virtual void InitElememt()
    {
        var chats = FindObjectsOfType<ChatElement>();
        for (int i = 0; i < chats.Length; i++)
        {
            if (chats[i].isAutoInitChat)
                chats[i].Init_Chat(false);
        }
    }
}
