namespace Ixdalin.States.Api.Application.Services.Events
{
    /// <summary>
    /// Interface for offset store.
    /// </summary>
    public interface IEventOffsetStore
    {
        /// <summary>
        /// Last offset
        /// </summary>
        long LastEventOffset { get; }

        /// <summary>
        /// Persist the offset.
        /// </summary>
        /// <param name="offset"></param>
        void PersistEventOffset(long offset);
    }
}
