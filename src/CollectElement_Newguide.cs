/*
 * Handles a click on a guide-level collectable: it is ignored while MainObj is inactive, and when
 * the collect box accepts it, a sound plays, clicks are disabled, and MainObj is hidden once
 * collection finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class CollectElement_Newguide : CollectElement
{
    public void ClickCollectElment()
    {
       if (MainObj.activeSelf==false)
        {
            return;
        }
       
        if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickCollectModel(this,()=>
        {
            //执行完关闭道具槽
            HCUtils.Hide(MainObj);
        }))
        {
            Singleton<AudioSourceManager>.Instance.PlayAduioSpecialEffect();
            ElementContent.SetClickState(false);
        }   
    }
}
