using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's mini-game pop-ups, by id (their order under this manager). Opening one puts the
/// big mask over the scene until it closes.
/// </summary>
public class SceneGamePanelMananger : MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("玩法弹窗(按ID)", "")]
    public List<BaseGamePanel> games = new List<BaseGamePanel>();
    [InspectorAddTileAndStyleAttribute("玩法遮罩", "")]
    public GameObject gameZheZhao;

    /// <summary>
    /// Test mode logs every pop-up with its id, so each can be opened by id.
    /// </summary>
    protected bool isTest;

    /// <summary>
    /// Numbers the pop-ups and closes them all.
    /// </summary>
    public void Init(bool _isTest)
    {
        isTest = _isTest;
        if (games.Count == 0)
        {
            games.AddRange(GetComponentsInChildren<BaseGamePanel>(true));
        }
        for (int i = 0; i < games.Count; i++)
        {
            if (games[i] == null) continue;
            games[i].gameID = i;
            HCUtils.Hide(games[i].main);
            HCUtils.Hide(games[i].zhezhao);
            if (isTest)
            {
                Debug.Log("玩法弹窗 " + i + ":" + games[i].name);
            }
        }
        HCUtils.Hide(gameZheZhao);
    }

    public virtual void OpenGame(int gameID)
    {
        BaseGamePanel game = GetGame(gameID);
        if (game == null)
        {
            Debug.LogError("未找到玩法弹窗 ID:" + gameID);
            return;
        }
        HCUtils.Show(gameZheZhao);
        game.OpenGameWindow(() =>
        {
            HCUtils.Hide(gameZheZhao);
        });
    }

    public BaseGamePanel GetGame(int gameID)
    {
        return games.Find(x => x != null && x.gameID == gameID);
    }
}
