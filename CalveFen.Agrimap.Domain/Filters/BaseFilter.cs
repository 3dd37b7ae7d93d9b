/*
 * Carries the paging and sorting settings shared by the farm and farmer filters.
 */
namespace CalveFen.Agrimap.Domain.Filters;

public class BaseFilter
{
    public int Page { get; set; }
    public int PageSize { get; set; }
    public string? SortColumn { get; set; } = null;
    public string? SortDirection { get; set; } = null;
    public int? WithPagination { get; set; }
}
