using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Infrastructure.Repositories
{
    /// <summary>
    /// A copy of the stored states, kept in memory.
    /// </summary>
    public interface IInMemoryStateRepository
    {
        IReadOnlyCollection<State> All { get; }

        Task AddAsync(State state);

        /// <summary>
        /// Replaces the copy whole; the token is the saved RowVersion, which the state already carries.
        /// </summary>
        Task UpdateAsync(State state, byte[] concurrencyToken);

        /// <summary>
        /// Removes the copy only when its RowVersion equals the token.
        /// </summary>
        Task DeleteAsync(int id, byte[] concurrencyToken);
    }
}
