namespace Ixdalin.States.Api.Application.Services.Events
{
    /// <summary>
    /// The context an incoming event is processed in; named only by interfaces that nothing calls.
    /// </summary>
    public class ProcessingContext
    {
    }
}
