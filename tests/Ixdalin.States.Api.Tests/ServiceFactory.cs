/*
 * Hosts the whole service for tests. WebApplicationFactory runs Program with the connection string
 * pointed at a fresh SQLite file. The static helpers send add, update, remove and query requests
 * the way a client would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Ixdalin.States.Api.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Ixdalin.States.Api.Tests
{
    /// <summary>
    /// The service as Program joins it, on a database file of its own and RabbitMQ on localhost.
    /// </summary>
    public class ServiceFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// A new GUID per factory keeps separate runs from sharing a database file, and Program's
        /// EnsureCreated builds the schema in it.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), $"states-tests-{Guid.NewGuid():N}.db");

        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.UseSetting("ConnectionStrings:StatesDb", $"Data Source={_database}");

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // SQLite may leave -shm and -wal files beside the database, and File.Delete does
            // nothing for a file that is absent.
            foreach (var suffix in new[] { "", "-shm", "-wal" }) File.Delete(_database + suffix);
        }

        public static async Task<State> AddAsync(HttpClient client, string sourceId, string typeId, string value)
        {
            var response = await client.PostAsJsonAsync("api/v1/states",
                new State { SourceId = sourceId, SourceDivisionId = "division", TypeId = typeId, Value = value });
            // Throws unless the status is 2xx, so a rejected add fails the test here rather than
            // later.
            response.EnsureSuccessStatusCode();
            return (await response.Content.ReadFromJsonAsync<ApiResponse<State>>()).Payload;
        }

        /// <summary>
        /// Returns the raw response so a test can check for a 409 when the row version is stale.
        /// </summary>
        public static Task<HttpResponseMessage> UpdateAsync(HttpClient client, State state, string value) =>
            client.PutAsJsonAsync($"api/v1/states/{state.Id}",
                new State { SourceDivisionId = state.SourceDivisionId, Value = value, RowVersion = state.RowVersion });

        /// <summary>
        /// Base 64 may contain +, / and =, which are escaped so the token reaches the query-string
        /// binding unchanged.
        /// </summary>
        public static Task<HttpResponseMessage> RemoveAsync(HttpClient client, State state) =>
            client.DeleteAsync($"api/v1/states/{state.Id}?concurrencyToken={Uri.EscapeDataString(Convert.ToBase64String(state.RowVersion))}");

        public static Task<StatesPage> QueryAsync(HttpClient client, string query) =>
            client.GetFromJsonAsync<StatesPage>($"api/v1/states?{query}");
    }

    public record StatesPage(List<State> States, string NextCursor);

    /// <summary>
    /// The tests that share one service run one after another, so the store and its in-memory copy
    /// can be compared whole.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFactory>
    {
    }
}
