/*
 * Starts each instance with dynamic chat: after the base Start it calls Init_Chat with no fixed
 * string, and the override only forwards to the base.
 */
using UnityEngine;

//ChatElement由它本身自动控制聊天, 外部无需调用
//仅需要使用InitChat，在它本应该显示文本的时候传入文本，如果不需要静态文本，直接调用InitChat()
//也能实现动态加载的效果
public class ChatElement_Item_HGSPB : ChatElement
{
    public override void Start()
    {
        base.Start();
        Init_Chat(false, "");
    }

    public override void Init_Chat(bool setChatstr = false, string _chatStr = "")
    {
        base.Init_Chat(setChatstr, _chatStr);
    }
}
