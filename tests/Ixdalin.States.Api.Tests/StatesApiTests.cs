/*
 * Integration tests that drive the states HTTP API through the shared ServiceFactory client. They
 * cover adding, filtered and cursor-paged queries, updates and removals guarded by row versions,
 * bulk removal by source, agreement with the in-memory repository, broker facts, and paging of
 * state types. Tests share one running service and its store, so each test gets its own source id
 * from NewSource and queries by sourceIds to see only its own rows.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Facts.States;
using Ixdalin.States.Api.Models;
using Ixdalin.States.Infrastructure.Repositories;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixdalin.States.Api.Tests
{
    /// <summary>
    /// Puts the class in xUnit's "service" collection, so its tests don't run in parallel with
    /// other classes in that collection.
    /// </summary>
    [Collection("service")]
    public class StatesApiTests
    {
        private readonly ServiceFactory _factory;

        public StatesApiTests(ServiceFactory factory) => _factory = factory;

        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each call yields a source id that
        /// no other test's data uses.
        /// </summary>
        private static string NewSource() => $"source-{Guid.NewGuid():N}";

        [Fact]
        public async Task AddedStateComesBackFromQuery()
        {
            var client = _factory.CreateClient();
            var source = NewSource();

            var added = await ServiceFactory.AddAsync(client, source, "DoorState", "Open");

            var page = await ServiceFactory.QueryAsync(client, $"sourceIds={source}");
            var state = Assert.Single(page.States);
            // Checks all four fields in one tuple comparison; the expected division "division" is
            // whatever AddAsync sends, not something the service assigns.
            Assert.Equal((added.Id, "division", "DoorState", "Open"), (state.Id, state.SourceDivisionId, state.TypeId, state.Value));
            // A row version must come back because update and remove need it for their conflict
            // checks.
            Assert.NotEmpty(state.RowVersion);
        }

        [Fact]
        public async Task AddRejectsAnInvalidRequestAnUnknownTypeAndAnUnacceptedValue()
        {
            var client = _factory.CreateClient();

            // An empty State fails several validation rules at once, and the single error message
            // joins them, so both texts are looked for in the same string.
            var invalid = await client.PostAsJsonAsync("api/v1/states", new State());
            Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
            var message = (await invalid.Content.ReadFromJsonAsync<ApiResponse>()).Error.Message;
            Assert.Contains("State type identifier cannot be empty", message);
            Assert.Contains("State value cannot be empty", message);

            // A well-formed request with an unregistered type gives 404, not 400.
            var unknownType = await client.PostAsJsonAsync("api/v1/states",
                new State { SourceId = "s", SourceDivisionId = "d", TypeId = "NoSuchType", Value = "Open" });
            Assert.Equal(HttpStatusCode.NotFound, unknownType.StatusCode);

            // The type is known but "Opened" is not one of its accepted values, which gives 400.
            var unaccepted = await client.PostAsJsonAsync("api/v1/states",
                new State { SourceId = "s", SourceDivisionId = "d", TypeId = "DoorState", Value = "Opened" });
            Assert.Equal(HttpStatusCode.BadRequest, unaccepted.StatusCode);
        }

        [Fact]
        public async Task QueryFiltersIntegrationTypesAndPagesByCursor()
        {
            var client = _factory.CreateClient();
            var source = NewSource();
            await ServiceFactory.AddAsync(client, source, "DoorState", "Open");
            await ServiceFactory.AddAsync(client, source, "AreaCount", "3");
            await ServiceFactory.AddAsync(client, source, "ThreatLevel", "2");

            var integration = await ServiceFactory.QueryAsync(client, $"sourceIds={source}&integrationOnly=true");
            // ThreatLevel is left out because only integration types pass, and the order matches
            // the newest-first order seen below with ThreatLevel removed.
            Assert.Equal(new[] { "AreaCount", "DoorState" }, integration.States.Select(e => e.TypeId));

            var first = await ServiceFactory.QueryAsync(client, $"sourceIds={source}&limit=2");
            // The cursor is opaque and may hold characters not allowed in a query string, so it is
            // escaped. With limit 2 and three rows, page one holds ThreatLevel and AreaCount
            // (newest first), page two holds DoorState, and the last page has no next cursor.
            var second = await ServiceFactory.QueryAsync(client, $"sourceIds={source}&limit=2&cursor={Uri.EscapeDataString(first.NextCursor)}");
            Assert.Equal(new[] { "ThreatLevel", "AreaCount", "DoorState" }, first.States.Concat(second.States).Select(e => e.TypeId));
            Assert.Null(second.NextCursor);
        }

        [Fact]
        public async Task UpdateChangesTheValueAndAStaleRowVersionConflicts()
        {
            var client = _factory.CreateClient();
            var source = NewSource();
            var added = await ServiceFactory.AddAsync(client, source, "DoorState", "Open");

            // The first update uses the row version from the add and succeeds; the second reuses
            // that now-old version and gets 409.
            var updated = await ServiceFactory.UpdateAsync(client, added, "Closed");
            Assert.Equal(HttpStatusCode.OK, updated.StatusCode);
            var stale = await ServiceFactory.UpdateAsync(client, added, "Locked");
            Assert.Equal(HttpStatusCode.Conflict, stale.StatusCode);

            var state = Assert.Single((await ServiceFactory.QueryAsync(client, $"sourceIds={source}")).States);
            Assert.Equal("Closed", state.Value);
            // The row version in the update response is the one now stored, which is what later
            // writes must send.
            Assert.Equal((await updated.Content.ReadFromJsonAsync<ApiResponse<State>>()).Payload.RowVersion, state.RowVersion);

            // The request carries no SourceId or TypeId, yet the sourceIds query still finds the
            // row afterwards, so the update keeps the stored source and changes the division.
            var moved = new State { Id = state.Id, SourceDivisionId = "moved", RowVersion = state.RowVersion };
            Assert.Equal(HttpStatusCode.OK, (await ServiceFactory.UpdateAsync(client, moved, "Closed")).StatusCode);
            Assert.Equal("moved", Assert.Single((await ServiceFactory.QueryAsync(client, $"sourceIds={source}")).States).SourceDivisionId);
        }

        [Fact]
        public async Task RemoveConflictsOnAStaleRowVersionAndDeletesOnTheCurrentOne()
        {
            var client = _factory.CreateClient();
            var source = NewSource();
            var added = await ServiceFactory.AddAsync(client, source, "DoorState", "Open");
            var updated = (await (await ServiceFactory.UpdateAsync(client, added, "Closed")).Content.ReadFromJsonAsync<ApiResponse<State>>()).Payload;

            // Removing with the pre-update row version conflicts and leaves the row in place.
            Assert.Equal(HttpStatusCode.Conflict, (await ServiceFactory.RemoveAsync(client, added)).StatusCode);
            Assert.Single((await ServiceFactory.QueryAsync(client, $"sourceIds={source}")).States);

            Assert.Equal(HttpStatusCode.OK, (await ServiceFactory.RemoveAsync(client, updated)).StatusCode);
            Assert.Empty((await ServiceFactory.QueryAsync(client, $"sourceIds={source}")).States);
        }

        [Fact]
        public async Task RemoveEntityStatesDeletesEveryStateOfTheEntity()
        {
            var client = _factory.CreateClient();
            var source = NewSource();
            var other = NewSource();
            await ServiceFactory.AddAsync(client, source, "DoorState", "Open");
            await ServiceFactory.AddAsync(client, source, "AreaCount", "1");
            await ServiceFactory.AddAsync(client, other, "DoorState", "Open");

            // Deletes by source id; the row added under the other source must survive, which shows
            // the delete is scoped.
            var response = await client.DeleteAsync($"api/v1/states?sourceId={source}");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Empty((await ServiceFactory.QueryAsync(client, $"sourceIds={source}")).States);
            Assert.Single((await ServiceFactory.QueryAsync(client, $"sourceIds={other}")).States);
        }

        [Fact]
        public async Task InMemoryRepositoryHoldsExactlyTheStoredStates()
        {
            var client = _factory.CreateClient();
            var source = NewSource();
            var door = await ServiceFactory.AddAsync(client, source, "DoorState", "Open");
            var count = await ServiceFactory.AddAsync(client, source, "AreaCount", "1");
            var threat = await ServiceFactory.AddAsync(client, NewSource(), "ThreatLevel", "1");
            await ServiceFactory.UpdateAsync(client, door, "Locked");
            await ServiceFactory.RemoveAsync(client, threat);
            await ServiceFactory.UpdateAsync(client, count, "2");
            await client.DeleteAsync($"api/v1/states?sourceId={source}");
            await ServiceFactory.AddAsync(client, source, "DoorState", "Closed");

            // The limit of 10000 is meant to cover every row in the shared store, including other
            // tests' rows, since both sides hold them. Rows are compared by Id, Value and Base64
            // row version, and sorted by Id because the two listings need not be in the same
            // order.
            var stored = (await ServiceFactory.QueryAsync(client, "limit=10000")).States;
            var copies = _factory.Services.GetRequiredService<IInMemoryStateRepository>().All;
            Assert.Equal(
                stored.Select(e => (e.Id, e.Value, Convert.ToBase64String(e.RowVersion))).OrderBy(e => e.Id),
                copies.Select(e => (e.Id, e.Value, Convert.ToBase64String(e.RowVersion))).OrderBy(e => e.Id));
        }

        [Fact]
        public async Task BrokerGetsAFactForTheAddAndForTheChange()
        {
            var client = _factory.CreateClient();
            var source = NewSource();
            var facts = new ConcurrentQueue<IEntityStateChangedFact>();
            // A separate RabbitMQ bus on localhost, with a uniquely named auto-delete endpoint,
            // listens for facts. The handler keeps only this test's source, because other tests
            // publish facts too. A ConcurrentQueue is used because the handler runs on the bus's
            // threads.
            var bus = Bus.Factory.CreateUsingRabbitMq(rabbit =>
            {
                rabbit.Host("localhost");
                rabbit.ReceiveEndpoint($"states-tests-{Guid.NewGuid():N}", endpoint =>
                {
                    endpoint.AutoDelete = true;
                    endpoint.Handler<IEntityStateChangedFact>(context =>
                    {
                        if (context.Message.Entity.SourceId == source) facts.Enqueue(context.Message);
                        return Task.CompletedTask;
                    });
                });
            });
            await bus.StartAsync();
            try
            {
                var added = await ServiceFactory.AddAsync(client, source, "DoorState", "Open");
                await ServiceFactory.UpdateAsync(client, added, "Closed");

                // Polls up to 100 times at 100 ms, about 10 seconds in all, until both facts have
                // arrived.
                for (var wait = 0; wait < 100 && facts.Count < 2; wait++) await Task.Delay(100);
                // Values are sorted because the two facts may arrive in either order.
                Assert.Equal(new[] { "Closed", "Open" }, facts.Select(e => e.StateValue.Value).OrderBy(value => value));
                Assert.All(facts, e => Assert.Equal(("division", "DoorState"), (e.Entity.DivisionId, e.StateValue.TypeId)));
                // The fact for the add carries the same LastUpdated time that the add response
                // returned.
                Assert.Equal(added.LastUpdated, facts.Single(e => e.StateValue.Value == "Open").StateValue.LastUpdated);
            }
            finally
            {
                // Runs even when an assertion fails, so the bus is always stopped.
                await bus.StopAsync();
            }
        }

        [Fact]
        public async Task StateTypesAreFilteredAndPagedByCursor()
        {
            var client = _factory.CreateClient();

            // Reads raw JSON with camel-case property names. With limit 1, the two integration
            // types come one per page, DoorState first and then AreaCount, and the second page
            // ends with a null nextCursor.
            var first = await client.GetFromJsonAsync<JsonElement>("api/v1/statetypes?tag=integration&limit=1");
            var cursor = first.GetProperty("nextCursor").GetString();
            var second = await client.GetFromJsonAsync<JsonElement>($"api/v1/statetypes?tag=integration&limit=1&cursor={Uri.EscapeDataString(cursor)}");

            Assert.Equal("DoorState", first.GetProperty("stateTypes")[0].GetProperty("id").GetString());
            Assert.Equal("AreaCount", second.GetProperty("stateTypes")[0].GetProperty("id").GetString());
            Assert.Equal(JsonValueKind.Null, second.GetProperty("nextCursor").ValueKind);
        }
    }
}
