/*
 * Holds the game's whole config as one ScriptableObject asset, with one field per config section
 * and a list of level scene entries; it has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's config: one section per config type, and the level scenes' info.
/// </summary>
public class WCFGDataAsset : ScriptableObject
{
    public MapCFGDataAsset mapCFG;
    public CityCFGDataAsset cityCFG;
    public SpecialtyCFGDataAsset specialtyCFG;
    public SouvenirCFGDataAsset souvenirCFG;
    public OrderCFGDataAsset orderCFG;
    public OrderFlashProbabilityCFGDataAsset orderFlashProbabilityCFG;
    public OrderProbabilityCFGDataAsset orderProbabilityCFG;
    public GoodFingerCFGDataAsset goodFingerCFG;
    public PurchasingCFGDataAsset purchasingCFG;
    public RecruitCFGDataAsset_New recruitCFG;
    public WareHourseCFGDataAsset wareHourseCFG;
    /// <summary>
    /// Its GetTurnInfo clamps the round index, so rounds past the last one reuse the last one's
    /// rewards.
    /// </summary>
    public SignInCFGDataAsset signInCFG;
    public List<LevelInfoCFG> levelInfos = new List<LevelInfoCFG>();
}
