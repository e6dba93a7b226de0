// Stand-in for the Unity UI Extensions package: NicerOutline (holds its colour; nothing
// is drawn) and the EasingCore namespace that a using names. BestFitOutline is the game's own copy
// in src/UnityEngine/UI/Extensions.
namespace UnityEngine.UI.Extensions
{
    /// <summary>An outline effect on a UI graphic.</summary>
    public class NicerOutline : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public override void ModifyMesh(VertexHelper vh) { }
    }
}

namespace UnityEngine.UI.Extensions.EasingCore { internal static class NamespaceMarker { } }
