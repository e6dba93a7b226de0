/// <summary>
/// Specialty type of a collect item group; the value is the specialty type id.
/// </summary>
public enum ItemGroupType
{
}
