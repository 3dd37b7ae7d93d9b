/*
 * Serves Culture entities through the generic Repository base and adds a query that lists cultures
 * by name, each with its varieties also sorted by name.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class CultureRepository : Repository<Culture>, ICultureRepository
    {
        private readonly GeolocContext _context;

        public CultureRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// The query is deferred, so nothing reaches the database until the caller enumerates it,
        /// and each enumeration runs it again.
        /// </summary>
        public IEnumerable<Culture> GetAll()
        {
            return _context.Cultures
                .OrderBy(c => c.Name) // Tri par nom des cultures
                .Include(c => c.Varieties.OrderBy(v => v.Name)); // Jointure pour récupérer les variétés, triées par nom
        }
    }
}
