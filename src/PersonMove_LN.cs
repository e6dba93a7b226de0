/*
 * Loops a figure endlessly along its waypoints from Start, taking 15 seconds per pass after a
 * random 1 to 3 second delay.
 */
using DG.Tweening;
using UnityEngine;

public class PersonMove_LN : MonoBehaviour
{
    public Transform[] paths;
    public Vector3 dirction;
    private Tween tween;
    // Start is called before the first frame update
    void Start()
    {
        Move();
    }

    private void Move()
    {
        Vector3[] paths1 = new Vector3[paths.Length];
        for (int i = 0; i < paths1.Length; i++)
        {
            // Local positions pair with DOLocalPath, so the waypoints are read in this object's
            // parent space.
            paths1[i] = paths[i].localPosition;
        }
        tween = transform.DOLocalPath(paths1, 15, PathType.Linear).SetEase(Ease.Linear).SetLookAt(0, dirction);
        tween.SetDelay(Random.Range(1, 4));
        tween.SetLoops(-1);
    }
}
