using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.States.Domain.AggregatesModel.StatesAggregate
{
    public interface IStateTypeRepository
    {
        IQueryable<StateType> All { get; }

        /// <summary>
        /// Null when no state type has the id.
        /// </summary>
        Task<StateType> GetAsync(string id);
    }
}
