/*
 * Exposes the entity operations that callers use and passes each one straight to the injected
 * repository. Handling of missing ids, tracking and saving therefore follows the repository.
 */
using System;
using System.Collections.Generic;

namespace CalveFen.Core.Domain {
    /// <summary>
    /// Each member delegates to the repository of T.
    /// </summary>
    public class Service<T>(IRepository<T> repository) : IService<T> where T : Model {
        public IEnumerable<T> GetAll()
        {
            return repository.FindAll();
        }

        public T Create(T model)
        {
            return repository.Create(model);
        }

        public T GetById(int id)
        {
            return repository.FindById(id);
        }

        /// <summary>
        /// Unlike GetById, the result is detached, so changes to it are saved only by passing it to
        /// Update.
        /// </summary>
        public T GetByIdUntracked(int id)
        {
            return repository.FindByIdUntracked(id);
        }

        public T Update(T model)
        {
            return repository.Update(model);
        }

        public void Delete(int id) {
            repository.Delete(id);
        }
    }
}
