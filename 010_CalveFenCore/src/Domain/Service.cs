using System;
using System.Collections.Generic;

namespace CalveFen.Core.Domain {
    /// <summary>
    /// Concrete yet unusable: every member throws NotSupportedException, and there is no repository
    /// dependency.
    /// </summary>
    public class Service<T>() : IService<T> where T : Model {
        public IEnumerable<T> GetAll()
        {
            throw new NotSupportedException();
        }

        public T Create(T model)
        {
            throw new NotSupportedException();
        }

        public T GetById(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Pairs with FindByIdUntracked on the repository.
        /// </summary>
        public T GetByIdUntracked(int id)
        {
            throw new NotSupportedException();
        }

        public T Update(T model)
        {
            throw new NotSupportedException();
        }

        public void Delete(int id) {
            throw new NotSupportedException();
        }
    }
}
