/*
 * Repository for nurseries that gets all its data access from the generic base class, working over
 * a GeolocContext.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class NurseryRepository : Repository<Nursery>, INurseryRepository
    {
        private readonly GeolocContext _context;

        /// <summary>
        /// Hands the same context to the base, so this class and the base share one context
        /// instance.
        /// </summary>
        public NurseryRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }
    }
}
