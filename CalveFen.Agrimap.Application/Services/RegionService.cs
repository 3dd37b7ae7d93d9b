/*
 * Wires an IRegionRepository into the Service<Region> base to fulfil IRegionService, and it
 * declares no methods of its own.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class RegionService : Service<Region>, IRegionService
    {
        /// <summary>
        /// Holds the same instance given to the base constructor.
        /// </summary>
        private readonly IRegionRepository _repository;
        public RegionService(IRegionRepository repository) : base(repository)
        {
            _repository = repository;
        }
    }
}
