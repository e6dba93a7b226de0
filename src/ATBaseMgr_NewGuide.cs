/// <summary>
/// Runs InitTask on baseItems[0] and baseItems[1] only while their matching new-guide save flags
/// are still false, so finished guide tasks are not set up again.
/// </summary>
public class ATBaseMgr_NewGuide : ATBaseMananger
{
    public override void InitTask()
    {
        if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1)
        {
            baseItems[0].InitTask();
        }
        if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2)
        {
            baseItems[1].InitTask();
        }
    }
}
