/*
 * Maze data asset: each yyhsCFG entry is one grid row, holding an int state per cell that
 * TC_Game2_YYHS_SD reads to decide which moves are blocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level_SD_Data : ScriptableObject
{

    public Level_YYHS_SD level_YYHS_SD;
}

[System.Serializable]
public class Level_YYHS_SD : BaseCFG
{
    public List<YYHSCFG_SD> yyhsCFG;

}

[System.Serializable]
public class YYHSCFG_SD
{
    public List<int> state;

}
