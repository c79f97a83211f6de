/*
 * Declares a handler that asynchronously decides which processing action to take for an AMS event
 * in a given context.
 */
namespace Ixdalin.States.Api.Application.Services.Events
{
    #region Usings

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Interface for transformation
    /// </summary>
    public interface IAmsEventHandler
    {
        Task<ProcessingAction> GetActionAsync(ProcessingContext context, AmsEvent amsEvent);
    }
}
