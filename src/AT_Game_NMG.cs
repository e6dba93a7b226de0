/*
 * Shuffles the props at Start, places them at the poss1 slots in their new order, and makes each
 * clickable element i hide itself and tween props[i] to poss2[i] at full scale. Because the list
 * is shuffled first, which prop moves for a given element is random.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AT_Game_NMG : MonoBehaviour
{
    public List<ElementContent> elementCotents;
    public List<Transform> props;
    public List<Vector3> poss1;
    public List<Vector3> poss2;

    private void Start()
    {
        RandomArrayOrder(props);

        for (int i = 0; i < props.Count; i++)
        {
            props[i].localPosition = poss1[i];
        }

        for (int i = 0; i < elementCotents.Count; i++)
        {
            // Copy of i for the closure; every lambda that captured the shared for-loop variable
            // would see its final value instead.
            int idx = i;
            elementCotents[i].AddL_ClickAction(() =>
            {
                elementCotents[idx].GetComponent<HCUvPlay_Sprite>().StopUv();
                HCUtils.Hide(elementCotents[idx].transform);
                props[idx].DOLocalMove(poss2[idx],0.5f);
                props[idx].DOScale(1f, 0.5f);
            });
        }
    }

    private void RandomArrayOrder<T>(List<T> a)
    {
        System.Random R = new System.Random();
        // Fisher-Yates shuffle: with 3 items, i=2 swaps with a random index 0..2, then i=1 swaps
        // with 0..1.
        for (int i = a.Count - 1; i > 0; i--)
        {
            int index = R.Next(i + 1);
            T t = a[i];
            a[i] = a[index];
            a[index] = t;
        }
    }
}
