/*
 * Chat element whose Start runs base Start and then Init_Chat with its default arguments.
 */
using UnityEngine;

public class ChatElement_Item_NMG : ChatElement
{
    public override void Start()
    {
        base.Start();
        Init_Chat();
    }

    public override void Init_Chat(bool setChatstr = false, string _chatStr = "")
    {
        base.Init_Chat(setChatstr, _chatStr);
    }


}
