using UnityEngine;

/// <summary>
/// attribute
/// </summary>
public class FenvaDexReadOnlyAttribute : PropertyAttribute
{

}
