using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.States.Domain.AggregatesModel.StatesAggregate
{
    /// <summary>
    /// The store of states. Changes take effect when the unit of work saves them.
    /// </summary>
    public interface IStateRepository
    {
        IUnitOfWork UnitOfWork { get; }

        IQueryable<State> All { get; }

        Task<State> GetAsync(int id);

        Task<State> AddAsync(State state);

        /// <summary>
        /// The save succeeds only while the stored RowVersion equals the concurrency token.
        /// </summary>
        Task UpdateAsync(State state, byte[] concurrencyToken);

        /// <summary>
        /// The save succeeds only while the stored RowVersion equals the concurrency token.
        /// </summary>
        Task DeleteAsync(int id, byte[] concurrencyToken);
    }
}
