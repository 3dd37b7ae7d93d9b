using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    /// <summary>
    /// Scope, filter, ordering and paging shared by the farmer, farm and plot lists.
    /// </summary>
    internal static class ListQueries
    {
        /// <summary>
        /// Farmers assigned to the engineer when one is given, in one of the regions when any are
        /// given; no engineer and no region restrict nothing.
        /// </summary>
        public static IQueryable<Farmer> WithinScope(this IQueryable<Farmer> farmers, string engineerId, List<int> regionsIds)
        {
            if (engineerId != null)
                farmers = farmers.Where(f => f.AssignedEngineerId == engineerId);
            if (regionsIds != null && regionsIds.Count > 0)
                farmers = farmers.Where(f => f.RegionId.HasValue && regionsIds.Contains(f.RegionId.Value));
            return farmers;
        }

        /// <summary>
        /// Farms whose farmer is within the scope.
        /// </summary>
        public static IQueryable<Farm> WithinScope(this IQueryable<Farm> farms, GeolocContext context, string engineerId, List<int> regionsIds)
        {
            var farmers = context.Farmers.WithinScope(engineerId, regionsIds).Select(f => f.Id);
            return farms.Where(f => farmers.Contains(f.FarmerId));
        }

        public static IQueryable<Farmer> Matching(this IQueryable<Farmer> farmers, FarmerFilter filter)
        {
            if (!string.IsNullOrEmpty(filter.Name))
                farmers = farmers.Where(f => EF.Functions.Like(f.FirstName + " " + f.LastName, "%" + filter.Name + "%"));
            if (filter.RegionId != null)
                farmers = farmers.Where(f => f.RegionId == filter.RegionId);
            if (filter.CollectionCenterId != null)
                farmers = farmers.Where(f => f.CollectionCenterId == filter.CollectionCenterId);
            if (filter.EngineerId != null)
                farmers = farmers.Where(f => f.AssignedEngineerId == filter.EngineerId);
            if (filter.Status != null)
                farmers = farmers.Where(f => f.Status == filter.Status);
            return farmers;
        }

        /// <summary>
        /// Region, collection centre and engineer are the farmer's; culture and variety those of
        /// one of the farm's plots (expected or planted variety).
        /// </summary>
        public static IQueryable<Farm> Matching(this IQueryable<Farm> farms, FarmFilter filter)
        {
            if (filter.FarmId != null)
                farms = farms.Where(f => f.Id == filter.FarmId);
            if (filter.FarmerId != null)
                farms = farms.Where(f => f.FarmerId == filter.FarmerId);
            if (filter.CultureId != null)
                farms = farms.Where(f => f.Plots.Any(p => p.CultureId == filter.CultureId));
            if (filter.VarietyId != null)
                farms = farms.Where(f => f.Plots.Any(p => p.ExpectedVarietyId == filter.VarietyId || p.PlantedVarietyId == filter.VarietyId));
            if (filter.LandOwnership != null)
                farms = farms.Where(f => f.LandOwnership == filter.LandOwnership);
            if (filter.GovernorateId != null)
                farms = farms.Where(f => f.GovernorateId == filter.GovernorateId);
            if (filter.DelegationId != null)
                farms = farms.Where(f => f.DelegationId == filter.DelegationId);
            if (filter.ImadaId != null)
                farms = farms.Where(f => f.ImadaId == filter.ImadaId);
            if (filter.RegionId != null)
                farms = farms.Where(f => f.Farmer.RegionId == filter.RegionId);
            if (filter.CollectionCenterId != null)
                farms = farms.Where(f => f.Farmer.CollectionCenterId == filter.CollectionCenterId);
            if (filter.EngineerId != null)
                farms = farms.Where(f => f.Farmer.AssignedEngineerId == filter.EngineerId);
            return farms;
        }

        /// <summary>
        /// Orders by SortColumn (a column of T, else Id), descending when SortDirection is "desc";
        /// takes page Page (from 0) of PageSize rows when WithPagination is set.
        /// </summary>
        public static IQueryable<T> OrderAndPage<T>(this IQueryable<T> query, BaseFilter filter) where T : Model
        {
            filter.CheckOrdering<T>(filter, typeof(T), nameof(Model.Id));
            var column = filter.SortColumn;
            query = string.Equals(filter.SortDirection, "desc", StringComparison.OrdinalIgnoreCase)
                ? query.OrderByDescending(x => EF.Property<object>(x, column))
                : query.OrderBy(x => EF.Property<object>(x, column));
            if (filter.WithPagination > 0)
                query = query.Skip(filter.Page * filter.PageSize).Take(filter.PageSize);
            return query;
        }
    }
}
