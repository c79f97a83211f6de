namespace Ixdalin.States.Api.Application.Services.Events
{
    #region Usings

    using Ixdalin.MessageBroker.Contracts.Commands.States;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Fragment property handler API.
    /// </summary>
    public interface IStateUpdatedHandler
    {
        /// <summary>
        /// Process the update fields command.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="stateUpdated"></param>
        /// <returns></returns>
        Task<ProcessingAction> GetActionAsync(ProcessingContext context, IUpdateEntityStateCommand stateUpdated);
    }
}
