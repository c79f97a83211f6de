/*
 * Mirrors state domain events into the in-memory state repository. Added states are added, changed
 * states are updated and removed states are deleted, with the update and delete passing the event
 * state's own RowVersion. Each handler returns the repository task directly and throws before
 * touching the repository if the event or its state is null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.States.Domain.Events;
using Ixdalin.States.Infrastructure.Repositories;
using MediatR;
using Microsoft.Extensions.Logging;

namespace Ixdalin.States.Api.Application.DomainEventHandlers
{
    internal sealed class InMemoryRepositoryUpdater :
        INotificationHandler<StateAddedDomainEvent>,
        INotificationHandler<StateChangedDomainEvent>,
        INotificationHandler<StateRemovedDomainEvent>
    {
        private readonly IInMemoryStateRepository _repository;

        public InMemoryRepositoryUpdater(IInMemoryStateRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        #region INotificationHandler

        public Task Handle(StateChangedDomainEvent ev, CancellationToken cancellationToken)
        {
            if (ev == null) throw new ArgumentNullException(nameof(ev));
            if (ev.State == null) throw new ArgumentNullException(nameof(ev.State));

            // The token is the RowVersion carried by the event's state, not a caller-supplied one.
            return _repository.UpdateAsync(ev.State, ev.State.RowVersion);
        }

        public Task Handle(StateAddedDomainEvent ev, CancellationToken cancellationToken)
        {
            if (ev == null) throw new ArgumentNullException(nameof(ev));
            if (ev.State == null) throw new ArgumentNullException(nameof(ev.State));

            return _repository.AddAsync(ev.State);
        }

        public Task Handle(StateRemovedDomainEvent ev, CancellationToken cancellationToken)
        {
            if (ev == null) throw new ArgumentNullException(nameof(ev));
            if (ev.State == null) throw new ArgumentNullException(nameof(ev.State));

            return _repository.DeleteAsync(ev.State.Id, ev.State.RowVersion);
        }

        #endregion
    }
}
