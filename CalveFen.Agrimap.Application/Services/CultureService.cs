/*
 * Fulfils ICultureService by passing the culture repository to the Service<Culture> base and
 * forwarding GetAll to that same repository.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Services
{
    public class CultureService : Service<Culture>, ICultureService
    {
        /// <summary>
        /// Holds the same repository given to the base, typed so GetAll can be called on it.
        /// </summary>
        private readonly ICultureRepository _repository;
        public CultureService(ICultureRepository repository) : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Reads straight from the repository, with nothing cached or filtered here.
        /// </summary>
        public IEnumerable<Culture> GetAll()
        {
            return _repository.GetAll();
        }
    }
}
