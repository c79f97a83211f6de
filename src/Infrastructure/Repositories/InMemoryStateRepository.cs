/*
 * Holds states in memory by id. Program registers it as a singleton, so all requests share one
 * dictionary. Add and update overwrite the entry, while delete checks the row version first.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Infrastructure.Repositories
{
    public class InMemoryStateRepository : IInMemoryStateRepository
    {
        private readonly ConcurrentDictionary<int, State> _states = new ConcurrentDictionary<int, State>();

        public IReadOnlyCollection<State> All => _states.Values.ToList();

        public Task AddAsync(State state)
        {
            _states[state.Id] = state;
            return Task.CompletedTask;
        }

        public Task UpdateAsync(State state, byte[] concurrencyToken)
        {
            _states[state.Id] = state;
            return Task.CompletedTask;
        }

        public Task DeleteAsync(int id, byte[] concurrencyToken)
        {
            if (_states.TryGetValue(id, out var state) && state.RowVersion.SequenceEqual(concurrencyToken))
            {
                // This overload removes the entry only if the id still maps to the same instance
                // that was compared, so a concurrent replacement survives.
                _states.TryRemove(new KeyValuePair<int, State>(id, state));
            }
            return Task.CompletedTask;
        }
    }
}
