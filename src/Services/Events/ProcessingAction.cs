namespace Ixdalin.States.Api.Application.Services.Events
{
    /// <summary>
    /// What to do with an incoming event; named only by interfaces that nothing calls.
    /// </summary>
    public class ProcessingAction
    {
    }
}
