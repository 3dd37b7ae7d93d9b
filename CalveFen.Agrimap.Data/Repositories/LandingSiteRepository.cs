/*
 * Repository for landing sites that gets all its data access from the generic base class, working
 * over a GeolocContext.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class LandingSiteRepository : Repository<LandingSite>, ILandingSiteRepository
    {
        private readonly GeolocContext _context;

        /// <summary>
        /// Hands the same context to the base, so this class and the base share one context
        /// instance.
        /// </summary>
        public LandingSiteRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }
    }
}
