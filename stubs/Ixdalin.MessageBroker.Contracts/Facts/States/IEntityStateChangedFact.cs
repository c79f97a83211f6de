// Stand-in for the maker's Ixdalin.MessageBroker.Contracts package (not served): the fact that a
// state of an entity changed, as the states service publishes it.
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.Facts.States
{
    public interface IEntityStateChangedFact
    {
        Entity Entity { get; }
        StateValue StateValue { get; }
    }
}
