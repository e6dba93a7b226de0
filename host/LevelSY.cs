using UnityEngine;
using UnityEngine.UI;

/// <summary>SY: the ad button of the disc puzzle pop-up.</summary>
public static partial class Builders
{
    /// <summary>The disc puzzle's ad button (btn_Adv) presses Z_Btnclick_Pass.</summary>
    static void PlpAdButton(TC_Game_14PLP_SY panel)
    {
        Have(panel.btn_Adv.transform, typeof(Image), typeof(Button));
        panel.btn_Adv.GetComponent<Button>().onClick.AddListener(panel.Z_Btnclick_Pass);
    }
}
