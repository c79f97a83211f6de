using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Infrastructure.Repositories
{
    /// <summary>
    /// Serves a fixed set of state types, the ones listed in the settings.
    /// </summary>
    public class StateTypeRepository : IStateTypeRepository
    {
        private readonly IReadOnlyList<StateType> _stateTypes;

        public StateTypeRepository(IEnumerable<StateType> stateTypes)
        {
            _stateTypes = stateTypes?.ToList() ?? new List<StateType>();
        }

        public IQueryable<StateType> All => _stateTypes.AsQueryable();

        public Task<StateType> GetAsync(string id) => Task.FromResult(_stateTypes.FirstOrDefault(e => e.Id == id));
    }
}
