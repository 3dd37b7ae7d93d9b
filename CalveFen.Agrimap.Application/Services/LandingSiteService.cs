/*
 * Wires an ILandingSiteRepository into the Service<LandingSite> base to fulfil
 * ILandingSiteService, and it declares no methods of its own.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class LandingSiteService : Service<LandingSite>, ILandingSiteService
    {
        /// <summary>
        /// Holds the same instance given to the base constructor.
        /// </summary>
        private readonly ILandingSiteRepository _repository;
        public LandingSiteService(ILandingSiteRepository repository) : base(repository)
        {
            _repository = repository;
        }
    }
}
