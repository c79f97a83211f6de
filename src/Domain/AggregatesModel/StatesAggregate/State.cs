using System;
using System.Collections.Generic;
using Ixdalin.States.Domain.Events;
using MediatR;

namespace Ixdalin.States.Domain.AggregatesModel.StatesAggregate
{
    /// <summary>
    /// The value of one state type for one source entity. Each change records its domain event,
    /// which the unit of work dispatches after a successful save.
    /// </summary>
    public class State
    {
        private readonly List<INotification> _domainEvents = new List<INotification>();

        public int Id { get; set; }
        public string SourceId { get; set; }
        public string SourceDivisionId { get; set; }
        public string TypeId { get; set; }
        public string Value { get; set; }
        public DateTimeOffset LastUpdated { get; set; }
        /// <summary>
        /// Concurrency token; the store gives it a new value on every save of the state.
        /// </summary>
        public byte[] RowVersion { get; set; }

        public IReadOnlyCollection<INotification> DomainEvents => _domainEvents;

        public void ClearDomainEvents() => _domainEvents.Clear();

        /// <summary>
        /// A null creation time stamps the state with the current time.
        /// </summary>
        public void AddedState(string value, string divisionId, DateTimeOffset? creationTime)
        {
            SetValue(value, divisionId, creationTime);
            _domainEvents.Add(new StateAddedDomainEvent(this));
        }

        public void UpdateState(string value, string divisionId, DateTimeOffset? creationTime)
        {
            SetValue(value, divisionId, creationTime);
            _domainEvents.Add(new StateChangedDomainEvent(this));
        }

        public void RemoveState() => _domainEvents.Add(new StateRemovedDomainEvent(this));

        private void SetValue(string value, string divisionId, DateTimeOffset? creationTime)
        {
            Value = value;
            SourceDivisionId = divisionId;
            LastUpdated = creationTime ?? DateTimeOffset.UtcNow;
        }
    }
}
