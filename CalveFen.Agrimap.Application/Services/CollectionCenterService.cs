/*
 * Wires an ICollectionCenterRepository into the Service<CollectionCenter> base to fulfil
 * ICollectionCenterService, and it adds no members of its own.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class CollectionCenterService : Service<CollectionCenter>, ICollectionCenterService
    {
        /// <summary>
        /// Holds the same instance handed to the base constructor, typed as the collection center
        /// repository.
        /// </summary>
        private readonly ICollectionCenterRepository _repository;
        public CollectionCenterService(ICollectionCenterRepository repository) : base(repository)
        {
            _repository = repository;
        }
    }
}
