using DG.Tweening;
using UnityEngine;

/// <summary>
/// An item an achievement task asks for. It talks like any chat element until its task arms it;
/// once found it flies up and fades away, or is carried somewhere else and stays.
/// </summary>
public class AT_TaskItem : ChatElement
{
    [InspectorAddTileAndStyleAttribute("是否展示提示光效", "")]
    public bool isShowTipsEffect = true;
    [InspectorAddTileAndStyleAttribute("物品名称", "")]
    public string taskItemName = "";
    [InspectorAddTileAndStyleAttribute("物品名称本地化ID", "")]
    public int taskNameLocalizationID = -1;

    /// <summary>
    /// World units the item rises when it is found.
    /// </summary>
    protected float moveUpHeight = 0.5f;

    /// <summary>
    /// The task that armed the item, set by InitControlAndID.
    /// </summary>
    protected AT_TaskBase taskControl;
    protected int taskID = -1;

    private Sequence moveSeq;
    private Vector3 startScale = Vector3.one;
    private bool isScaleSaved;

    /// <summary>
    /// Ties the item to its task; the flying and the tips effect read it.
    /// </summary>
    public virtual void InitControlAndID<T>(T _item) where T : AT_TaskBase
    {
        taskControl = _item;
        taskID = _item.achievementID;
        KillMove();
        if (isScaleSaved)
        {
            transform.localScale = startScale;
        }
        SetSpriteAlpha(1);
    }

    /// <summary>
    /// The found item rises and grows. By default it then fades and its main object hides; with
    /// isKeepShow it stays, and is carried to movePos unless that is zero.
    /// </summary>
    public void TaskMoveUp(Vector3 movePos = default, bool isKeepShow = false, TweenCallback callBack = null)
    {
        KillMove();
        SaveScale();
        isShowTipsEffect = false;
        ElementContent.SetBoxState(false);

        moveSeq = DOTween.Sequence();
        moveSeq.Append(transform.DOMove(transform.position + Vector3.up * moveUpHeight, 0.3f).SetEase(Ease.OutQuad));
        moveSeq.Join(transform.DOScale(startScale * 1.2f, 0.3f));
        if (isKeepShow)
        {
            if (movePos != Vector3.zero)
            {
                moveSeq.Append(transform.DOMove(new Vector3(movePos.x, movePos.y, transform.position.z), 0.4f).SetEase(Ease.InOutQuad));
                moveSeq.Join(transform.DOScale(startScale, 0.4f));
            }
        }
        else
        {
            moveSeq.Append(ElementContent.SprteR.DOFade(0, 0.25f));
            moveSeq.AppendCallback(() =>
            {
                MainObj.SetActive(false);
            });
        }
        moveSeq.OnComplete(() =>
        {
            callBack?.Invoke();
        });
    }

    /// <summary>
    /// The item comes down onto movePos at its own size and stays.
    /// </summary>
    public void TaskMoveDown(Vector3 movePos, TweenCallback callBack = null)
    {
        KillMove();
        SaveScale();
        MainObj.SetActive(true);
        moveSeq = DOTween.Sequence();
        moveSeq.Append(transform.DOMove(new Vector3(movePos.x, movePos.y, transform.position.z), 0.4f).SetEase(Ease.InQuad));
        moveSeq.Join(transform.DOScale(startScale, 0.4f));
        moveSeq.OnComplete(() =>
        {
            callBack?.Invoke();
        });
    }

    /// <summary>
    /// Fades the item out where it stands and hides its main object.
    /// </summary>
    public void ItemFade(TweenCallback callBack = null)
    {
        KillMove();
        ElementContent.SetBoxState(false);
        moveSeq = DOTween.Sequence();
        moveSeq.Append(ElementContent.SprteR.DOFade(0, 0.3f));
        moveSeq.OnComplete(() =>
        {
            MainObj.SetActive(false);
            callBack?.Invoke();
        });
    }

    /// <summary>
    /// A flash behind the item where it was found.
    /// </summary>
    public void ShowEffect()
    {
        ATFoundEffect effect = MonoSingleton<PoolManager>.Instance.atFindEffect.Get<ATFoundEffect>(transform);
        effect.Play(ElementContent.SprteR.size, ElementContent.SprteR.sortingOrder - 1);
    }

    /// <summary>
    /// "Name +1" floating up from the item.
    /// </summary>
    public void ShowNameInfo(Color nameColor)
    {
        ATShowNameModel model = MonoSingleton<LevelSceneMananger>.Instance.GetNameModel(isTopElement);
        model.Play(taskItemName, taskNameLocalizationID, ChatPos.position, nameColor);
    }

    private void SaveScale()
    {
        if (!isScaleSaved)
        {
            startScale = transform.localScale;
            isScaleSaved = true;
        }
    }

    private void SetSpriteAlpha(float alpha)
    {
        if (ElementContent != null && ElementContent.SprteR != null)
        {
            HCUtils.Alpha(ElementContent.SprteR, alpha);
        }
    }

    private void KillMove()
    {
        if (moveSeq != null)
        {
            moveSeq.Kill();
            moveSeq = null;
        }
    }

    private void OnDestroy()
    {
        KillMove();
    }
}
