// Stand-in for the namespaces that src/ names in a using and takes nothing from (SDKs, frameworks
// and plug-ins that are not here): each is declared empty so the using compiles. A `using static`
// needs a type, so those get empty static classes. Also QHierarchy's [QHierarchyNullable]
// inspector attribute, which marks a field and does nothing at run time.
namespace ALBEZA.Mobile.Platform { internal static class NamespaceMarker { } }
namespace ChinarTools.Date { internal static class NamespaceMarker { } }
namespace GameHallProject.GuideSystem { internal static class NamespaceMarker { } }
namespace HC { internal static class NamespaceMarker { } }
namespace HC.Frame.Mgr { internal static class NamespaceMarker { } }
namespace HCFrame { internal static class NamespaceMarker { } }
namespace HCFrame.HCSound { internal static class NamespaceMarker { } }
namespace HCSDK { internal static class NamespaceMarker { } }
namespace HCUtilsFunc { internal static class NamespaceMarker { } }
namespace HM { internal static class NamespaceMarker { } }
namespace HotFix_Project.Scripts.ToolScripts { internal static class NamespaceMarker { } }
namespace Hotfix { internal static class NamespaceMarker { } }
namespace HutongGames.PlayMaker.Actions { internal static class NamespaceMarker { } }
namespace LH.Uitls { internal static class NamespaceMarker { } }
namespace LH.Uitls.Texts { internal static class NamespaceMarker { } }
namespace LTA.Lesson.ChapterGame { internal static class NamespaceMarker { } }
namespace QFramework { internal static class NamespaceMarker { } }
namespace QHierarchyNullable { internal static class NamespaceMarker { } }
namespace RedScarf.UGUI { internal static class NamespaceMarker { } }
namespace SDC { internal static class NamespaceMarker { } }
namespace SDK.Lib { internal static class NamespaceMarker { } }
namespace SuperScrollView { internal static class NamespaceMarker { } }
namespace TableTool { internal static class NamespaceMarker { } }
namespace TestProject { internal static class NamespaceMarker { } }
namespace TMPro { internal static class NamespaceMarker { } }
namespace UnityEngine.Playables { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace cfg.Achievement { internal static class NamespaceMarker { } }
namespace cfg.SheetDialog { internal static class NamespaceMarker { } }
namespace XXR_Plugin.game_2 { public static class TuxiangClass { } }

public static class Utils_0213 { }
public static class LevelManager5 { }

/// <summary>QHierarchy's mark for a field that may stay empty.</summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public sealed class QHierarchyNullableAttribute : System.Attribute { }
