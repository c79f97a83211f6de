/*
 * Sends added and changed state domain events to every registered IStateChangedNotifier, starting
 * all notifications together and completing when all have finished. Removal events are not handled
 * here. Both handlers throw on a null event or a null state before any notifier runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.States.Api.Application.Notifiers;
using Ixdalin.States.Domain.Events;
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Ixdalin.States.Api.Application.DomainEventHandlers
{
    internal sealed class DomainEventHandler :
        INotificationHandler<StateAddedDomainEvent>,
        INotificationHandler<StateChangedDomainEvent>
    {
        private readonly List<IStateChangedNotifier> _notifiers;

        public DomainEventHandler(IEnumerable<IStateChangedNotifier> notifiers)
        {
            // Copied to a list once, so each event goes to the same notifiers; a null sequence
            // throws at construction.
            _notifiers = notifiers?.ToList() ?? throw new ArgumentNullException(nameof(notifiers));
        }

        #region INotificationHandler

        public Task Handle(StateChangedDomainEvent ev, CancellationToken cancellationToken)
        {
            if (ev == null) throw new ArgumentNullException(nameof(ev));
            if (ev.State == null) throw new ArgumentNullException(nameof(ev.State));

            // ToList starts every notifier before WhenAll is called. With no notifiers WhenAll
            // completes at once, and a faulting notifier faults the returned task.
            var tasks = _notifiers.Select(notifier => notifier.NotifiyAsync(ev.State)).ToList();
            return Task.WhenAll(tasks);
        }

        public Task Handle(StateAddedDomainEvent ev, CancellationToken cancellationToken)
        {
            if (ev == null) throw new ArgumentNullException(nameof(ev));
            if (ev.State == null) throw new ArgumentNullException(nameof(ev.State));

            var tasks = _notifiers.Select(notifier => notifier.NotifiyAsync(ev.State)).ToList();
            return Task.WhenAll(tasks);
        }
        #endregion
    }
}
