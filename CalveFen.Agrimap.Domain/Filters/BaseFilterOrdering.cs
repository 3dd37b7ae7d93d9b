using System.Reflection;

namespace CalveFen.Agrimap.Domain.Filters;

/// <summary>
/// Keeps a list's sort column to one the queried type holds.
/// </summary>
public static class BaseFilterOrdering
{
    /// <summary>
    /// SortColumn stays when it names a stored column (a settable value or string property) of type,
    /// in that property's own spelling; otherwise (a computed property too) it becomes defaultColumn.
    /// </summary>
    public static void CheckOrdering<T>(this BaseFilter self, BaseFilter filter, Type type, string defaultColumn)
    {
        var property = string.IsNullOrEmpty(filter.SortColumn) ? null
            : type.GetProperty(filter.SortColumn, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        var isColumn = property != null && property.CanWrite && (property.PropertyType.IsValueType || property.PropertyType == typeof(string));
        filter.SortColumn = isColumn ? property.Name : defaultColumn;
    }
}
