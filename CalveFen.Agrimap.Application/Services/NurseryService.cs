/*
 * Wires an INurseryRepository into the Service<Nursery> base to fulfil INurseryService, and it
 * declares no methods of its own.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class NurseryService : Service<Nursery>, INurseryService
    {
        /// <summary>
        /// Holds the same instance given to the base constructor.
        /// </summary>
        private readonly INurseryRepository _repository;

        public NurseryService(INurseryRepository repository) : base(repository)
        {
            _repository = repository;
        }
    }
}
