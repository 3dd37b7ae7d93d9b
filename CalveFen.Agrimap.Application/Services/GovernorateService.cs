/*
 * Fulfils IGovernorateService by passing the governorate repository to the Service<Governorate>
 * base and forwarding GetAll to that same repository.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Services
{
    public class GovernorateService : Service<Governorate>, IGovernorateService
    {
        /// <summary>
        /// Same instance as the base receives, typed so GetAll is reachable.
        /// </summary>
        private readonly IGovernorateRepository _repository;
        public GovernorateService(IGovernorateRepository repository) : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns the repository's sequence as is; no filtering or caching happens here.
        /// </summary>
        public IEnumerable<Governorate> GetAll()
        {
            return _repository.GetAll();
        }
    }
}
