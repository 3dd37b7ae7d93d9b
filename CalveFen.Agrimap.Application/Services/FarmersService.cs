/*
 * Implements IFarmersService by forwarding each call to an IFarmersRepository, which is also
 * passed to the Service<Farmer> base. Listing, counting and the CIN check are all decided in the
 * repository. The service adds no checks or changes of its own, so argument handling for null
 * filters or region lists is up to the repository.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Services
{
    public class FarmersService : Service<Farmer>, IFarmersService
    {
        /// <summary>
        /// Holds the same instance the base receives; the farmer-specific calls below go through
        /// it.
        /// </summary>
        private readonly IFarmersRepository _repository;
        public FarmersService(IFarmersRepository repository) : base(repository)
        {
            _repository = repository;
        }

        public Farmer GetFarmer(int Id)
        {
            return _repository.GetFarmer(Id);
        }

        /// <summary>
        /// The out count comes straight from the repository call.
        /// </summary>
        public IEnumerable<Farmer> GetFarmers(string EngineerId, List<int> regionsIds, FarmerFilter filter, out int count)
        {
            return _repository.GetFarmers(EngineerId, regionsIds, filter, out count);
        }

        public IEnumerable<Farmer> GetFarmersList(out int count)
        {
            return _repository.GetFarmersList(out count);
        }

        /// <summary>
        /// Takes no filter, so the count depends only on the engineer id and region ids passed
        /// through.
        /// </summary>
        public int FarmerCount(string EngineerId, List<int> regionsIds)
        {
            return _repository.FarmerCount(EngineerId, regionsIds);
        }

        /// <summary>
        /// Passes the nullable id through unchanged, so the repository alone decides how a null id
        /// is treated.
        /// </summary>
        public bool VerifyExistingCin(string cin, int? id)
        {
            return _repository.VerifyExistingCin(cin, id);
        }
    }
}
