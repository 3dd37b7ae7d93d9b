/*
 * Provides Region data access by passing the shared GeolocContext to the generic Repository base
 * and keeping its own reference to it.
 */
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class RegionRepository : Repository<Region>, IRegionRepository

    {
        private readonly GeolocContext _context;

        public RegionRepository(GeolocContext context) : base(context)

        {
            this._context = context;
        }
    }
}
