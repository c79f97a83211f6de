/*
 * Stores states through Entity Framework. Each method only stages a change on the shared
 * StatesContext, and nothing reaches the database until UnitOfWork.SaveEntitiesAsync runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Infrastructure.Repositories
{
    public class StateRepository : IStateRepository
    {
        private readonly StatesContext _context;

        public StateRepository(StatesContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public IUnitOfWork UnitOfWork => _context;

        public IQueryable<State> All => _context.States;

        public async Task<State> GetAsync(int id) => await _context.States.FindAsync(id);

        public Task<State> AddAsync(State state) => Task.FromResult(_context.States.Add(state).Entity);

        public Task UpdateAsync(State state, byte[] concurrencyToken)
        {
            // Setting the original RowVersion makes the save's concurrency check compare the
            // stored value with the client's token, not with the value loaded with the entity. A
            // mismatch fails the save with 409.
            _context.Entry(state).Property(e => e.RowVersion).OriginalValue = concurrencyToken;
            return Task.CompletedTask;
        }

        public async Task DeleteAsync(int id, byte[] concurrencyToken)
        {
            var state = await _context.States.FindAsync(id);
            if (state == null)
            {
                // A missing id stages nothing, so no delete or concurrency check reaches the save.
                return;
            }
            _context.Entry(state).Property(e => e.RowVersion).OriginalValue = concurrencyToken;
            _context.States.Remove(state);
        }
    }
}
