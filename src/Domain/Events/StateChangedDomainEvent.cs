/*
 * MediatR notification for a changed state, holding the State instance whose value changed.
 */
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;

namespace Ixdalin.States.Domain.Events
{
    public class StateChangedDomainEvent : INotification
    {
        public StateChangedDomainEvent(State state) => State = state;

        public State State { get; }
    }
}
