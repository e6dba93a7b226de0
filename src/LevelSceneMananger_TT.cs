/*
 * Registers a callback that runs once the common-object load handle completes, and only if the
 * load succeeded.
 */
using UnityEngine;
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class LevelSceneMananger_TT : LevelSceneMananger
{
    public override void AddLevelCommomHandel(Action aa)
    {
        _levlecommonObjHander.Completed += (handle) =>
        {
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {
                aa?.Invoke();
            }
        };
    }
}
