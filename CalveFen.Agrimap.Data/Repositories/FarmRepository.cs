/*
 * Reads farms from GeolocContext for the farm list, a plain list of all farms and a farm's detail
 * view. GetFarms narrows farms to the caller's scope and filter through the ListQueries
 * extensions, counts that set, then loads related rows and returns one ordered page. GetFarmsList
 * and GetFarm apply no scope.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    /// <summary>
    /// Update comes from Repository&lt;Farm&gt;.
    /// </summary>
    public class FarmRepository : Repository<Farm>, IFarmRepository
    {
        /// <summary>
        /// Same context instance that is given to the Repository&lt;Farm&gt; base.
        /// </summary>
        private readonly GeolocContext _context;

        public FarmRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// count is the number within the scope and filter before paging.
        /// </summary>
        public IEnumerable<Farm> GetFarms(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count)
        {
            var farms = _context.Farms.WithinScope(_context, EngineerId, regionsIds).Matching(filter);
            // Counted before paging: with 45 matches and PageSize 20, count is 45 while page 2
            // (skip 40) returns 5 rows.
            count = farms.Count();
            // OrderAndPage falls back to sorting by Id when filter.SortColumn names no stored
            // column of Farm.
            return farms
                .Include(f => f.Farmer)
                .Include(f => f.Governorate)
                .Include(f => f.Delegation)
                .Include(f => f.Imada)
                .Include(f => f.Nursery)
                .OrderAndPage(filter)
                .ToList();
        }

        public IEnumerable<Farm> GetFarmsList(out int count)
        {
            // Loads the whole table, so count is simply the length of the loaded list.
            var farms = _context.Farms.OrderBy(f => f.Id).ToList();
            count = farms.Count;
            return farms;
        }

        public Farm GetFarm(int Id)
        {
            // AsSplitQuery loads each included collection in its own SQL query instead of one join
            // that repeats the farm row; null when no farm has this Id.
            return _context.Farms
                .Include(f => f.Farmer)
                .Include(f => f.Governorate)
                .Include(f => f.Delegation)
                .Include(f => f.Imada)
                .Include(f => f.Nursery)
                .Include(f => f.Plots)
                .Include(f => f.WaterSources)
                .Include(f => f.FarmSeasonData).ThenInclude(s => s.Season)
                .AsSplitQuery()
                .FirstOrDefault(f => f.Id == Id);
        }
    }
}
