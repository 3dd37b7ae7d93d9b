/*
 * Repository for governorates whose GetAll returns them sorted by name, with their delegations and
 * those delegations' imadas loaded and each sorted by name.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class GovernorateRepository : Repository<Governorate>, IGovernorateRepository
    {
        private readonly GeolocContext _context;

        public GovernorateRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// Hides rather than overrides the base GetAll, so a caller holding a
        /// Repository&lt;Governorate&gt; reference gets the base version; this query runs only when
        /// enumerated.
        /// </summary>
        public new IEnumerable<Governorate> GetAll()
        {
            return _context.Governorates
                .OrderBy(g => g.Name)
                .Include(g => g.Delegations.OrderBy(d => d.Name))
                .ThenInclude(d => d.Imadas.OrderBy(i => i.Name));
        }
    }
}
