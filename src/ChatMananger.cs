/*
 * Shows chat bubbles and task panels taken from PoolManager pools under a given parent. Top-layer
 * bubbles are tracked in NormalChatModels so CloseAllTopChatModel can end and pool them together,
 * while mid-layer and disappear bubbles only return themselves to the pool when they finish.
 * Reward panels and trigger chats are handed to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 提示管理器
/// </summary>
public class ChatMananger : MonoBehaviour
{
   
    /// <summary>
    /// Replaces the tracking list, dropping references to any bubbles still listed.
    /// </summary>
    public virtual void Init()
    {
        NormalChatModels = new List<NormalChatModel>();
    }


    protected List<NormalChatModel> NormalChatModels = new List<NormalChatModel>();

    /// <summary>
    /// 关闭所有顶层的对话
    /// </summary>
    public void CloseAllTopChatModel()
    {
        // Each tracked bubble is ended and pooled immediately, then the list is emptied in one
        // step.
        for (int i = 0; i < NormalChatModels.Count; i++)
        {
            NormalChatModels[i].EndChat();
            NormalChatModels[i].InPool(0f);
        }
        NormalChatModels.Clear();
    }

    /// <summary>
    /// 顶层
    /// </summary>
    /// <param name="_chatStr"></param>
    /// <param name="_chatPos"></param>
    /// <param name="endChatCallBack"></param>
    public void  ShowNormalChat_AutoRecycle_Top(string _chatStr, Vector3 _chatPos, Transform parent,TweenCallback endChatCallBack,int strLimit=8,int colorType=0,ChatOffset offset=ChatOffset.mid)
    {
        // Each bubble wraps text at strLimit characters per line and lasts 2.8 seconds; its end
        // callback pools it, removes it from tracking, then runs the caller's callback.
        NormalChatModel nowChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(parent);
        nowChat.isAutoCutText = true;
        nowChat.oneLineMaxStrCount = strLimit;
        nowChat.chatStrDuringTime = 2.8f;
        nowChat.ShowChat(_chatPos, _chatStr, (model) =>
         {
             model.InPool(0f);
             NormalChatModels.Remove(model);
             endChatCallBack?.Invoke();
         }, null, colorType, offset);
        NormalChatModels.Add(nowChat);
    }

    /// <summary>
    /// 中间层
    /// </summary>
    /// <param name="_chatStr"></param>
    /// <param name="_chatPos"></param>
    /// <param name="endChatCallBack"></param>
    /// <param name="target"></param>
    public void ShowNormalChat_AutoRecycle_Mid(string _chatStr, Vector3 _chatPos, Transform parent, TweenCallback endChatCallBack, Transform target, int strLimit = 8, int colorType = 0, ChatOffset offset = ChatOffset.mid)
    {
        // Not added to NormalChatModels, so CloseAllTopChatModel leaves it running; it pools
        // itself when done.
        NormalChatModel nowChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(parent);
        nowChat.isAutoCutText = true;
        nowChat.oneLineMaxStrCount = strLimit;
        nowChat.chatStrDuringTime = 2.8f;
        nowChat.ShowChat(_chatPos, _chatStr, (model) =>
        {
            model.InPool(0f);
            endChatCallBack?.Invoke();
        }, target, colorType, offset);
    }

    public void ShowATDisAppearChat(string _chatStr, Vector3 _chatPos, Transform parent, TweenCallback endChatCallBack)
    {
        var nowChat = MonoSingleton<PoolManager>.Instance.aTCountShowChatModel.Get<ATCountShowChatModel>(parent);
        nowChat.ShowChat(_chatPos,_chatStr,()=>
        {
            nowChat.InPool(0f);
            endChatCallBack?.Invoke();
        });
    }

    public ATTaskRewardModel ShowTaskRewardChatPanel(AT_TaskBase info,Vector3 _chatPos,AT_CollectElement _element,Transform parent, TweenCallback endChatCallBack=null, ChatOffset offset = ChatOffset.left)
    {
       // The panel is returned open and nothing here pools it, so the caller owns its release.
       var model= MonoSingleton<PoolManager>.Instance.aTRewardModel.Get<ATTaskRewardModel>(parent);
        model.OpenRewardPanel(info,_chatPos, _element, endChatCallBack,offset);
        return model;
    }

    public ATTriggerChatModel GetIssueTaskChat(Transform parent)
    {
        // Only fetches a model from the pool; showing and releasing it are left to the caller.
        return MonoSingleton<PoolManager>.Instance.aTTriggerChatModel.Get<ATTriggerChatModel>(parent);
    }
}
