using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes go through here.
/// </summary>
public class SceneTranslation : MonoSingleton<SceneTranslation>
{
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
