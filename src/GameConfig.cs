using UnityEngine;

/// <summary>
/// The object kept for the whole run that carries the game's audio sources (music, effects,
/// looping effects) and its GameInfo.
/// </summary>
public class GameConfig : MonoSingleton<GameConfig>
{
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public GameInfo GetGameInfo()
    {
        return GetComponent<GameInfo>();
    }
}
