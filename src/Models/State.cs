using System;

namespace Ixdalin.States.Api.Models
{
    /// <summary>
    /// The API's view of a state. RowVersion is the concurrency token for updates and removals.
    /// </summary>
    public class State
    {
        public int Id { get; set; }
        public string SourceId { get; set; }
        public string SourceDivisionId { get; set; }
        public string TypeId { get; set; }
        public string Value { get; set; }
        public DateTimeOffset? LastUpdated { get; set; }
        public byte[] RowVersion { get; set; }
    }
}
