namespace Ixdalin.States.Api.Application.Notifiers
{
    #region Usings

    using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Sends state update notification to ACS.
    /// </summary>
    public interface IStateChangedNotifier
    {
        /// <summary>
        /// Called with the state after it has changed; the method name is spelled this way and
        /// implementations must match it.
        /// </summary>
        Task NotifiyAsync(State state);
    }
}
