/*
 * Builds looping DOTween sequences that make mainObj hop in two half-arcs to one side, wait, turn
 * around on Y and hop back. Dialog follows the same path from its own start position, and an
 * optional shadow slides along the ground. Play kills earlier sequences before building new ones,
 * and OnDestroy kills them again. All three sequences share delayTime, loopTime, the 1-second lead
 * and the same step lengths. Each loop therefore lasts 1 + 4 × halfJumpTime + 2 × backTime
 * seconds, and the parts stay in step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class JumpController : MonoBehaviour
{
    public GameObject mainObj;
    public GameObject shadow;
    public Transform dialog;

    //是否从左端跳起
    public bool startAtLeft = true;
    //循环次数
    public int loopTime = -1;
    //归位间隔
    public float backTime = 2f;

    /// <summary>
    /// Peak height and half the sideways distance of each hop, in local units; jumpHalfWight is
    /// negated in Play when startAtLeft is set.
    /// </summary>
    public float jumpHight = 0.066f;
    public float jumpHalfWight = 0.18f;

    /// <summary>
    /// Duration of each half-arc, so a full hop takes twice this.
    /// </summary>
    public float halfJumpTime = 0.3f;

    public SpriteRenderer sprite_shadow;
    //延迟起跳时间
    public float delayTime;
    Vector2 nowMainPos = Vector2.zero;
    /// <summary>
    /// Starts at the shadow's local position captured in Awake and comes back to it after the four
    /// shadow moves.
    /// </summary>
    Vector2 nowShadowPos = Vector2.zero;
    float nowTimeMain;
    /// <summary>
    /// Running insert time for the shadow's scale and fade tweens; it accumulates from its field
    /// value, and Play does not reset it.
    /// </summary>
    float nowTimeShadow;

    Sequence sequenceMain;
    Sequence sequenceShadow;
    Sequence sequenceDialog;

    void Awake()
    {
        if (shadow != null)
        {
            nowShadowPos = shadow.transform.localPosition;
        }
        // A delay of exactly 0 is treated as unset and replaced by a random delay between 0.2 and
        // 3.5 seconds.
        if (delayTime == 0)
        {
            delayTime = Random.Range(0.2f, 3.5f);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Play();
    }
    //动作部分

    void Play()
    {
        // Killing old sequences first keeps a repeated call from stacking tweens on the same
        // transforms.
        if (sequenceMain != null)
        {
            sequenceMain.Kill();
        }
        if (sequenceShadow != null)
        {
            sequenceShadow.Kill();
        }
        if (sequenceDialog != null)
        {
            sequenceDialog.Kill();
        }
        if (mainObj == null)
        {
            return;
        }
        if (startAtLeft)
        {
            // The negation is applied to the field itself, so every Play call with startAtLeft set
            // flips the sign again.
            jumpHalfWight = -jumpHalfWight;
        }
        //显示
        sequenceMain = DOTween.Sequence();
        sequenceShadow = DOTween.Sequence();
        sequenceDialog = DOTween.Sequence();

        sequenceMain.SetDelay(delayTime);
        // A loopTime of -1 makes DOTween loop forever.
        sequenceMain.SetLoops(loopTime);
        //延迟起跳
        sequenceMain.AppendInterval(1);
        //第一次跳起
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0));
        // Main targets are absolute local positions, so the hop starts from and returns to the
        // local origin with z set to 0. Example with defaults and startAtLeft: jumpHalfWight
        // becomes -0.18, so the hop peaks at (-0.18, 0.066) and lands at (-0.36, 0).
        nowMainPos = new Vector2(jumpHalfWight, jumpHight);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));

        nowMainPos = new Vector2(2 * jumpHalfWight, 0);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));

        sequenceMain.AppendInterval(backTime);
        //第一次跳回
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 180, 0), 0f));
        nowMainPos = new Vector2(jumpHalfWight, jumpHight);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = Vector2.zero;
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0));
        sequenceMain.AppendInterval(backTime);

        //扳手
        sequenceDialog.SetDelay(delayTime);
        sequenceDialog.SetLoops(loopTime);

        sequenceDialog.AppendInterval(1);
        sequenceDialog.Append(dialog.DOLocalRotate(new Vector3(0, 0, 0), 0));
        // Dialog targets are offsets from its local position read once while the sequence is
        // built, so the return move lands on that starting point.
        nowMainPos = new Vector2(dialog.localPosition.x+jumpHalfWight, dialog.localPosition.y+ jumpHight);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = new Vector2(dialog.localPosition.x + 2 * jumpHalfWight, dialog.localPosition.y);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));

        sequenceDialog.AppendInterval(backTime);
        sequenceDialog.Append(dialog.DOLocalRotate(new Vector3(0, 180, 0), 0));
        nowMainPos = new Vector2(dialog.localPosition.x + jumpHalfWight, dialog.localPosition.y + jumpHight);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = Vector2.zero+new Vector2(dialog.localPosition.x, dialog.localPosition.y);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceDialog.Append(dialog.DOLocalRotate(new Vector3(0, 0, 0), 0));

        sequenceDialog.AppendInterval(backTime);

        if (shadow!=null)
        {
            //显示阴影部分
            sequenceShadow.SetLoops(loopTime);
            sequenceShadow.SetDelay(delayTime);
            sequenceShadow.AppendInterval(1);
            // Insert takes absolute times from the sequence start, after its delay. nowTimeShadow
            // adds the 1 second interval, so each scale and fade starts together with the
            // matching move.
            nowTimeShadow += 1;           
            // The shadow only slides along x by a half-width per half-arc, while the inserted
            // tweens shrink it to 0.6 and fade it to 0.4 alpha on the rise and restore both on the
            // fall.
            nowShadowPos += new Vector2(jumpHalfWight, 0);
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(0.4f, halfJumpTime));

            nowShadowPos += new Vector2(jumpHalfWight, 0);
            // Worked times for halfJumpTime 0.3 and backTime 2: inserts land at 1, 1.3, 3.6 and
            // 3.9 seconds, the starts of the four main moves.
            nowTimeShadow += halfJumpTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(1f, 1f, 1f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(1f, halfJumpTime));
            sequenceShadow.AppendInterval(backTime);

            nowShadowPos -= new Vector2(jumpHalfWight, 0);
            nowTimeShadow += halfJumpTime;
            nowTimeShadow += backTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(0.4f, halfJumpTime));

            nowShadowPos -= new Vector2(jumpHalfWight, 0);
            nowTimeShadow += halfJumpTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(1f, 1f, 1f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(1f, halfJumpTime));
            sequenceShadow.AppendInterval(backTime);
            // A zero-length fade pins alpha at 1 at the end of each loop.
            sequenceShadow.Append(sprite_shadow.DOFade(1f, 0));
        }
    }
  

    private void OnDestroy()
    {
        // Killing on destroy stops the sequences from driving transforms of a destroyed object.
        if (sequenceMain != null)
        {
            sequenceMain.Kill();
        }
        if (sequenceShadow != null)
        {
            sequenceShadow.Kill();
        }
        if (sequenceDialog != null)
        {
            sequenceDialog.Kill();
        }
    }
}
