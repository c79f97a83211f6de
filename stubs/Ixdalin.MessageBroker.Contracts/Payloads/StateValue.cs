// Stand-in for the maker's Ixdalin.MessageBroker.Contracts package (not served): one typed state
// value with the time it was last updated.
using System;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    public class StateValue
    {
        public StateValue(string typeId, string value, DateTimeOffset lastUpdated)
        {
            TypeId = typeId;
            Value = value;
            LastUpdated = lastUpdated;
        }

        public string TypeId { get; }
        public string Value { get; }
        public DateTimeOffset LastUpdated { get; }
    }
}
