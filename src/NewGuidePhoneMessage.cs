/*
 * Reveals the children of content one at a time, in child order. For each one it plays the message
 * sound and then schedules the next through a 0.5 TimeTween, stopping once every child has been
 * shown.
 */
using DG.Tweening;
using UnityEngine;

public class NewGuidePhoneMessage : MonoBehaviour
{
    public Transform content;

    public void StartPlayAnim()
    {
        ShowItem(0);
    }

    void ShowItem(int idx)
    {
        if (idx >= content.childCount)
        {
            return;
        }
        

        Singleton<AudioSourceManager>.Instance.PlayEffectMusic(Singleton<AudioSourceManager>.Instance.factory.GetSingleResources("Audio_MessageTips"),1);
        HCUtils.Show(content.GetChild(idx));

        HCUtils.TimeTween(0.5f, null,()=> 
        {
            ShowItem(idx + 1);
        });
    }
}
