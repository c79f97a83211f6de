/*
 * Answers state type queries by narrowing the repository's queryable with each filter supplied,
 * then paging by id in descending ordinal order. It reads one item more than Limit to learn
 * whether another page exists, and returns that extra item's id as NextCursor. The work runs
 * synchronously and is wrapped in a completed task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.States.Api.Application.Queries.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Api.Application.Queries
{
    internal class StateTypeQueryService : IStateTypeQueryService
    {
        private readonly IStateTypeRepository _stateTypeRepository;

        public StateTypeQueryService(IStateTypeRepository stateTypeRepository) => _stateTypeRepository = stateTypeRepository;

        public Task<StateTypeDomainQueryResponse> QueryAsync(StateTypeDomainQuery query)
        {
            if (query == null) throw new ArgumentNullException(nameof(query));

            // Build the query
            var q = _stateTypeRepository.All;

            if(query.Id != null) q = q.Where(e => e.Id == query.Id);
            if(query.Name != null) q = q.Where(e => e.Name.Contains(query.Name));
            if (query.Category != null) q = q.Where(e => e.Categories.Contains(query.Category, StringComparer.InvariantCultureIgnoreCase));
            if (query.Tag != null) q = q.Where(e => e.Tags.Contains(query.Tag, StringComparer.InvariantCultureIgnoreCase));

            var lastId = query.Cursor;
            // The cursor is inclusive (<= 0) because NextCursor is the id of the first item of the
            // next page, not of the last item returned.
            if(lastId != null) q = q.Where(e => string.CompareOrdinal(e.Id, lastId) <= 0);

            // Sort descending, ordinally as the cursor filter compares
            q = q.OrderByDescending(e => e.Id, StringComparer.Ordinal);

            // Example: Limit 2 with ids C, B and A reads [C, B, A], returns C and B, and sets
            // NextCursor to A; a query with Cursor A then starts at A.
            var result = q.Take(query.Limit + 1).ToList();

            // Build the response
            var response = new StateTypeDomainQueryResponse
            {
                StateTypes = result.Take(query.Limit).ToList(),
                NextCursor = result.Count > query.Limit ? result[query.Limit].Id : null
            };

            return Task.FromResult(response);
        }
    }
}
