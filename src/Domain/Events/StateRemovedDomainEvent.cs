/*
 * MediatR notification for a removed state, holding the State instance that was deleted.
 */
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;

namespace Ixdalin.States.Domain.Events
{
    public class StateRemovedDomainEvent : INotification
    {
        public StateRemovedDomainEvent(State state) => State = state;

        public State State { get; }
    }
}
