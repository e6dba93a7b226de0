/// <summary>
/// Scenes reached other than a city, as keys of LevelNameDic.LevleNameDictionary.
/// </summary>
public enum TranslationLevelState
{
    ToCheatGameScene = -3,
}
