/*
 * Unit tests that call the validation behavior and the state type query service directly, with no
 * host, database or broker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using Ixdalin.States.Api.Application.Behaviors;
using Ixdalin.States.Api.Application.Commands;
using Ixdalin.States.Api.Application.Queries;
using Ixdalin.States.Api.Application.Queries.Models;
using Ixdalin.States.Api.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using Ixdalin.States.Infrastructure.Repositories;
using Xunit;
using State = Ixdalin.States.Api.Models.State;

namespace Ixdalin.States.Api.Tests
{
    public class RulesTests
    {
        [Fact]
        public async Task ValidatorBehaviorRunsEachValidatorOnce()
        {
            var runs = 0;
            var validator = new InlineValidator<AddStateCommand>();
            // The rule counts each run and always passes, because runs is at least 1 when
            // compared, so the behavior goes on to the next delegate.
            validator.RuleFor(command => command.StateValue).Must(value => ++runs > 0);
            var behavior = new ValidatorBehavior<AddStateCommand, ApiResponse<State>>(new IValidator<AddStateCommand>[] { validator });

            await behavior.Handle(new AddStateCommand("source", "division", "DoorState", "Open"), CancellationToken.None,
                () => Task.FromResult(new ApiResponse<State>()));

            Assert.Equal(1, runs);
        }

        [Fact]
        public async Task StateTypesPageInOrdinalOrder()
        {
            var repository = new StateTypeRepository(new[] { "DoorState", "Doorbell", "area", "Zone" }.Select(id => new StateType { Id = id }));
            var service = new StateTypeQueryService(repository);
            var ids = new List<string>();
            // A limit of 1 gives one page per state type, and each page's NextCursor is fed back
            // as the next query's cursor.
            var query = new StateTypeDomainQuery { Limit = 1 };
            // The loop ends on a null cursor, and the count of 10 stops it if the cursor never
            // runs out.
            do
            {
                var response = await service.QueryAsync(query);
                ids.AddRange(response.StateTypes.Select(e => e.Id));
                query.Cursor = response.NextCursor;
            }
            while (query.Cursor != null && ids.Count < 10);

            // Checks the exact sequence across the four pages, so a repeated or skipped id also
            // fails.
            Assert.Equal(new[] { "area", "Zone", "Doorbell", "DoorState" }, ids);
        }
    }
}
