/*
 * MediatR notification for an added state; it holds the State instance itself.
 */
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;

namespace Ixdalin.States.Domain.Events
{
    public class StateAddedDomainEvent : INotification
    {
        public StateAddedDomainEvent(State state) => State = state;

        public State State { get; }
    }
}
