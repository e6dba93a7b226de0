/// <summary>
/// Receives the asset update's progress.
/// </summary>
public interface IUpdater
{
    void OnStart();
    void OnMessage(string msg);
    void OnProgress(float progress);
    void OnVersion(string ver);
    void OnClear();
}
