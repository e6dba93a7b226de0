using UnityEngine;

/// <summary>The economy windows of the hall: orders, purchasing, recruitment, warehouse and daily sign-in.</summary>
public static partial class Builders
{
    static void RegisterEconomy()
    {
        StandIn.Prefabs["OrderWindow"] = () => Window<OrderWindow>("OrderWindow", null);
        StandIn.Prefabs["PurchasingWindow"] = () => Window<PurchasingWindow>("PurchasingWindow", null);
        StandIn.Prefabs["RecruitmentWindow"] = () => Window<RecruitmentWindow_new>("RecruitmentWindow", null);
        StandIn.Prefabs["WareHourseWindow"] = () => Window<WareHourseWindow>("WareHourseWindow", null);
        StandIn.Prefabs["DailyGetWindow"] = () => Window<DailyGetWindow>("DailyGetWindow", null);
        StandIn.Prefabs["DailyGetWindow_Vip"] = () => Window<DailyGetWindow_Vip>("DailyGetWindow_Vip", null);
    }
}
