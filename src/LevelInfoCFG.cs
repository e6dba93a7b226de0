using System.Collections.Generic;

/// <summary>
/// A level scene's specialty spawns (count range, weight per type) and its achievement display
/// options.
/// </summary>
[System.Serializable]
public class LevelInfoCFG
{
    [System.Serializable]
    public class ATConfigs
    {
        public bool isHideEleWhenFinish;
        public bool isShowFinishCount;
        public bool isShowTipsFindEffect;
        public bool isShowTriggerPos;
    }

    public string levelName;
    public int minSpecialCount;
    public int maxSpecialCount;
    public List<int> speicalWeight = new List<int>();
    public List<int> specialTypeID = new List<int>();
    public List<int> specialID = new List<int>();
    public List<int> specialCount = new List<int>();
    public ATConfigs atConfigs = new ATConfigs();
}
