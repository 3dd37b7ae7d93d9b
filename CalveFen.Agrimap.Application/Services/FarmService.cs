/*
 * Implements IFarmService by sending each call to an IFarmRepository, which is also passed to the
 * Service<Farm> base. Every method here is a one-line forward. Filtering, counting and saving all
 * happen in the repository, and the out count is whatever the repository assigns.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Services
{
    public class FarmService : Service<Farm>, IFarmService
    {
        /// <summary>
        /// The farm-specific calls below are made on this field, which holds the same instance the
        /// base receives.
        /// </summary>
        private readonly IFarmRepository _repository;
        public FarmService(IFarmRepository repository) : base(repository)
        {
            _repository = repository;
        }

        public Farm GetFarm(int Id)
        {
            return _repository.GetFarm(Id);
        }

        /// <summary>
        /// The out count is assigned by the repository call, so this method never sets it itself.
        /// </summary>
        public IEnumerable<Farm> GetFarms(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count)
        {
            return _repository.GetFarms(EngineerId, regionsIds, filter, out count);
        }

        public IEnumerable<Farm> GetFarmsList(out int count)
        {
            return _repository.GetFarmsList(out count);
        }

        /// <summary>
        /// Fulfils the hiding Update declared on IFarmService by calling the repository directly.
        /// </summary>
        public Farm Update(Farm farm)
        {
            return _repository.Update(farm);
        }
    }
}
