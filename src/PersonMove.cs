using DG.Tweening;
using UnityEngine;

public class PersonMove : MonoBehaviour
{
    public Transform[] paths;
    public Vector3 dirction;
    Tween tween;
    private void Start()
    {
        Move();
    }

    private void Move()
    {
        Vector3[] vector3s = new Vector3[paths.Length];
        for (int i = 0; i < vector3s.Length; i++)
        {
            vector3s[i] = paths[i].position;
        }
        // Loops the path every 25 s with a random 1 to 3 s start delay, so walkers don't move in
        // step; the points are world positions.
        tween = transform.DOPath(vector3s, 25, PathType.Linear, PathMode.Full3D, 10, null).SetEase(Ease.Linear)
           .SetLookAt(0, dirction).SetDelay(Random.Range(1, 4))
           .SetLoops(-1, LoopType.Restart);
    }
}
