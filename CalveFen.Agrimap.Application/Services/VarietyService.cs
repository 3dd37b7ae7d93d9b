/*
 * Implements IVarietyService without a generic base class, so each create, read, update and delete
 * method is written out here. Every method forwards its arguments unchanged to the
 * IVarietyRepository and returns the repository's result. Lookups, the code existence check and
 * persistence are therefore all decided in the repository.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Services
{
    public class VarietyService : IVarietyService
    {
        /// <summary>
        /// This is the only path to storage in this class, since there is no base service.
        /// </summary>
        private readonly IVarietyRepository _varietyRepository;

        public VarietyService(IVarietyRepository varietyRepository)
        {
            _varietyRepository = varietyRepository;
        }
        public IEnumerable<Variety> GetAll()
        {
            return _varietyRepository.GetAll();
        }

        public Variety GetById(int id)
        {
            return _varietyRepository.GetById(id);
        }

        public IEnumerable<Variety> GetByCultureId(int id)
        {
            return _varietyRepository.GetByCultureId(id);
        }
        public IEnumerable<Variety> GetByCultureCode(string code)
        {
            return _varietyRepository.GetByCultureCode(code);
        }

        public IEnumerable<Variety> GetByVarietyCode(string code)
        {
            return _varietyRepository.GetByVarietyCode(code);
        }

        /// <summary>
        /// The nullable id is passed through as is; how null is treated is left to the repository.
        /// </summary>
        public bool VerifyExistingCode(string code, int? id)
        {
            return _varietyRepository.VerifyExistingCode(code, id);
        }

        /// <summary>
        /// Returns the Variety the repository gives back rather than the argument.
        /// </summary>
        public Variety Create(Variety variety)
        {
            return _varietyRepository.Create(variety);
        }

        public Variety Update(Variety variety)
        {
            return _varietyRepository.Update(variety);
        }

        /// <summary>
        /// The bool result is the repository's answer, returned unchanged.
        /// </summary>
        public bool Delete(int id)
        {
            return _varietyRepository.Delete(id);
        }
    }
}
