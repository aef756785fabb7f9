namespace AdvancedInspector
{
    /// <summary>
    /// Marks an attribute that also applies to each item of a list or an array member
    /// </summary>
    public interface IListAttribute
    {
    }
}
