/*
 * Publishes each notified state through MassTransit as an IEntityStateChangedFact message. A
 * private class builds the message's Entity from the state's source id and division, and its
 * StateValue from the type id, value and LastUpdated. DomainEventHandler calls this for both
 * additions and changes, and since only the state is passed the two produce the same message
 * shape.
 */
using System;
using Ixdalin.MessageBroker.Contracts.Facts.States;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MassTransit;
using MassTransit.Topology;
using Microsoft.Extensions.Logging;
using MassTransit.RabbitMqTransport;
using System.Threading.Tasks;

namespace Ixdalin.States.Api.Application.Notifiers
{
    internal class MessageBrokerNotifier : IStateChangedNotifier
    {
        private readonly ILogger<MessageBrokerNotifier> _logger;
        private readonly IPublishEndpoint _publishEndpoint;

        public MessageBrokerNotifier(ILogger<MessageBrokerNotifier> logger, IPublishEndpoint publishEndpoint)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _publishEndpoint = publishEndpoint ?? throw new ArgumentNullException(nameof(publishEndpoint));
        }

        public Task NotifiyAsync(State state)
        {
            _logger.LogDebug("Publishing state change for sourceId: {0}, stateType: {1}, stateValue: {2}", state.SourceId, state.TypeId, state.Value);
            return _publishEndpoint.Publish<EntityStateUpdatedEvent>(new EntityStateUpdatedEvent(state));
        }

        /// <summary>
        /// Message body; both properties are set in the constructor from the state.
        /// </summary>
        private class EntityStateUpdatedEvent : IEntityStateChangedFact
        {
            public EntityStateUpdatedEvent(State state)
            {
                if(state == null)
                {
                    throw new ArgumentNullException(nameof(state));
                }

                Entity = new Entity(state.SourceId, state.SourceDivisionId);
                // LastUpdated becomes the value's timestamp, so subscribers see the time the
                // domain state holds when it is published.
                StateValue = new Ixdalin.MessageBroker.Contracts.Payloads.StateValue(state.TypeId, state.Value, state.LastUpdated);
            }

            public Entity Entity { get; set; }
            public Ixdalin.MessageBroker.Contracts.Payloads.StateValue StateValue { get; set; }
        }
    }
}
