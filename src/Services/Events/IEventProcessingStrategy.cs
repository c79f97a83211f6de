/*
 * Declares a strategy that asynchronously processes an AMS event within a processing context,
 * returning no value.
 */
namespace Ixdalin.States.Api.Application.Services.Events
{
    #region Usings

    using Ixdalin.MessageBroker.Contracts.Payloads;
    using System.Threading.Tasks;

    #endregion

    public interface IEventProcessingStrategy
    {
        Task ProcessAsync(ProcessingContext context, AmsEvent amsEvent);
    }
}
