/*
 * Spawns fading afterimages of a UI image while the effect is on. OpenAi stores the sprite and
 * start size and enables the effect. After that, each frame DrawGhost takes a pooled copy at the
 * target transform once the spawn timer reaches the interval, and Fade lowers each copy's alpha
 * and returns it to the pool when it is transparent. EndAni turns the effect off, ends every live
 * copy and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GhostEffect_UGUI : MonoBehaviour {
    [Header("是否开启残影效果")]
    public bool openGhoseEffect;
    [Header("显示残影的持续时间")]
    public float durationTime;
    [Header("生成残影与残影之间的时间间隔")]
    public float spawnTimeval;
    public Transform trans_Parent;
    Sprite sprite_Ghost;
    public Transform img_Trans;

    List<GhostEffectModel> ghostList = new List<GhostEffectModel>();
    float spawnTimer;

    [Header("残影颜色")]
    public Color ghostColor;
    Vector2 startSize;


    public void EndAni() {
        openGhoseEffect = false;
        for (int i = 0; i < ghostList.Count; i++) {
            ghostList[i].End();
        }
        ghostList.Clear();
    }

    public void OpenAi(Sprite sprite, Vector2 _startSize) {
        startSize = _startSize;
        sprite_Ghost = sprite;
        openGhoseEffect = true;
    }


    void Update() {
        if (!openGhoseEffect) {
            return;
        }
        DrawGhost();
        Fade();
    }

    //生成新的残影
    void DrawGhost() {
        // The timer only advances on frames that do not spawn. The spawning frame resets it to
        // zero without adding that frame's delta.
        if (spawnTimer >= spawnTimeval) {
            spawnTimer = 0;
            GhostEffectModel obj = MonoSingleton<PoolManager>.Instance.ghostModel.Get<GhostEffectModel>(trans_Parent);
            ghostList.Add(obj);

            obj.transform.position = img_Trans.position;
            obj.transform.localScale = img_Trans.localScale;
            obj.InitGhost(ghostColor, sprite_Ghost, startSize);
        } else {
            spawnTimer += Time.deltaTime;
        }
    }
    void Fade() {
        for (int i = 0; i < ghostList.Count; i++) {
            Image imgCom = ghostList[i].img_Content;
            if (imgCom.color.a <= 0) {
                GhostEffectModel temp = ghostList[i];
                ghostList.Remove(temp);
                temp.InPool();
            } else {
                // The rate ghostColor.a / durationTime drains an alpha of ghostColor.a in
                // durationTime seconds. For example, alpha 0.6 over 0.3 s drops 2 per second.
                float ratio = ghostColor.a / durationTime;
                Color color = imgCom.color;
                color.a -= ratio * Time.deltaTime;
                imgCom.color = color;
            }
        }
    }

}
