using UnityEngine;


//大厅新手引导数据
[System.Serializable]
public class NewGuidHallDataAsset : BaseLocalData
{
}
