/*
 * Declares variety data access as its own full set of reads, code check and create, update and
 * delete, without extending IRepository like the other repository interfaces.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Data.Interfaces
{
    public interface IVarietyRepository
    {
        public IEnumerable<Variety> GetAll();
        public Variety GetById(int id);
        public IEnumerable<Variety> GetByCultureId(int id);
        public IEnumerable<Variety> GetByCultureCode(string code);
        public IEnumerable<Variety> GetByVarietyCode(string code);
        /// <summary>
        /// The nullable id follows the same shape as VerifyExistingCin in the farmer repository.
        /// </summary>
        public bool VerifyExistingCode(string code, int? id);
        public Variety Create(Variety variety);
        public Variety Update(Variety variety);
        /// <summary>
        /// Reports the outcome as a bool instead of returning the entity.
        /// </summary>
        public bool Delete(int id);
    }
}
