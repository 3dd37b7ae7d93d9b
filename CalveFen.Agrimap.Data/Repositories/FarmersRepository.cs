/*
 * Reads farmers from GeolocContext and checks that a CIN is unused. GetFarmers and FarmerCount
 * share the WithinScope restriction by assigned engineer and regions. GetFarmers also applies the
 * filter, counts, then returns one ordered page with the landing site, collection centre and
 * region, while FarmerCount counts the scope alone. GetFarmersList and GetFarmer apply no scope.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class FarmersRepository : Repository<Farmer>, IFarmersRepository
    {
        private readonly GeolocContext _context;

        public FarmersRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// count is the number within the scope and filter before paging.
        /// </summary>
        public IEnumerable<Farmer> GetFarmers(string EngineerId, List<int> regionsIds, FarmerFilter filter, out int count)
        {
            var farmers = _context.Farmers.WithinScope(EngineerId, regionsIds).Matching(filter);
            // Total across all pages, taken before OrderAndPage skips and takes.
            count = farmers.Count();
            return farmers
                .Include(f => f.LandingSite)
                .Include(f => f.CollectionCenter)
                .Include(f => f.Region)
                .OrderAndPage(filter)
                .ToList();
        }

        public IEnumerable<Farmer> GetFarmersList(out int count)
        {
            var farmers = _context.Farmers.OrderBy(f => f.Id).ToList();
            count = farmers.Count;
            return farmers;
        }

        public Farmer GetFarmer(int Id)
        {
            // Null when no farmer has this Id.
            return _context.Farmers
                .Include(f => f.LandingSite)
                .Include(f => f.CollectionCenter)
                .Include(f => f.Region)
                .Include(f => f.Advances)
                .FirstOrDefault(f => f.Id == Id);
        }

        public int FarmerCount(string EngineerId, List<int> regionsIds)
        {
            // A null engineer and a null or empty region list count every farmer.
            return _context.Farmers.WithinScope(EngineerId, regionsIds).Count();
        }

        /// <summary>
        /// True when a farmer other than id holds the cin; an empty cin is held by no one.
        /// </summary>
        public bool VerifyExistingCin(string cin, int? id)
        {
            // An empty or null cin returns false without querying. Pass id null for a new farmer
            // so every holder counts, or the farmer's own Id when editing so its own row is
            // skipped.
            return !string.IsNullOrEmpty(cin) && _context.Farmers.Any(f => f.CIN == cin && f.Id != id);
        }
    }
}
