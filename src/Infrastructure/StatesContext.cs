using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Ixdalin.States.Infrastructure
{
    /// <summary>
    /// The SQLite store of states and its unit of work.
    /// </summary>
    public class StatesContext : DbContext, IUnitOfWork
    {
        private readonly IMediator _mediator;

        public StatesContext(DbContextOptions<StatesContext> options, IMediator mediator) : base(options)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public DbSet<State> States { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<State>(state =>
            {
                state.Property(e => e.RowVersion).IsConcurrencyToken();
                state.Ignore(e => e.DomainEvents);
            });
        }

        public async Task<SaveEntitiesResult> SaveEntitiesAsync(CancellationToken cancellationToken = default)
        {
            // SQLite has no rowversion column, so every added or changed state gets its new version
            // here; the original value stays the token that the save checks.
            var entries = ChangeTracker.Entries<State>().ToList();
            foreach (var entry in entries.Where(e => e.State == EntityState.Added || e.State == EntityState.Modified))
            {
                entry.Entity.RowVersion = Guid.NewGuid().ToByteArray();
            }

            try
            {
                await SaveChangesAsync(cancellationToken);
            }
            catch (DbUpdateConcurrencyException ex)
            {
                return Failed(HttpStatusCode.Conflict, ex);
            }
            catch (Exception ex)
            {
                return Failed(HttpStatusCode.InternalServerError, ex);
            }

            // Deleted states are no longer tracked after the save, so the states come from the
            // entries read before it.
            foreach (var state in entries.Select(e => e.Entity))
            {
                var domainEvents = state.DomainEvents.ToList();
                state.ClearDomainEvents();
                foreach (var domainEvent in domainEvents)
                {
                    await _mediator.Publish(domainEvent, cancellationToken);
                }
            }

            return new SaveEntitiesResult { Successful = true };
        }

        private static SaveEntitiesResult Failed(HttpStatusCode code, Exception exception) =>
            new SaveEntitiesResult { Error = new SaveEntitiesError { Code = (int)code, Exception = exception } };
    }
}
