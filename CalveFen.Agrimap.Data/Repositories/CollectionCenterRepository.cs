/*
 * Gives CollectionCenter data access through the generic Repository base, which receives the same
 * GeolocContext; this class adds no queries of its own.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class CollectionCenterRepository : Repository<CollectionCenter>, ICollectionCenterRepository
    {
        /// <summary>
        /// Keeps the context for members of this class.
        /// </summary>
        private readonly GeolocContext _context;

        public CollectionCenterRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }
    }
}
