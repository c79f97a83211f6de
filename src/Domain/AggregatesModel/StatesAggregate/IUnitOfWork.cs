using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.States.Domain.AggregatesModel.StatesAggregate
{
    public interface IUnitOfWork
    {
        /// <summary>
        /// Saves every pending change at once, then dispatches the domain events of the saved states.
        /// </summary>
        Task<SaveEntitiesResult> SaveEntitiesAsync(CancellationToken cancellationToken = default);
    }

    public class SaveEntitiesResult
    {
        public bool Successful { get; set; }
        public SaveEntitiesError Error { get; set; }
    }

    /// <summary>
    /// Code is an HTTP status: 409 for a concurrency conflict, 500 for any other failure.
    /// </summary>
    public class SaveEntitiesError
    {
        public int Code { get; set; }
        public Exception Exception { get; set; }
    }
}
