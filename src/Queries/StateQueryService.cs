/*
 * Filters stored states by optional criteria and returns one page, newest id first, with a cursor
 * for the next page. The filters combine with AND, and a null or empty id list adds no filter.
 * Integration-only mode first asks the state type query service for types tagged "Integration",
 * then keeps only states of those types.
 */
using Ixdalin.States.Api.Application.Queries.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixdalin.States.Api.Application.Queries
{
    internal class StateQueryService : IStateQueryService
    {
        private readonly IStateRepository _stateRepository;
        private readonly IStateTypeQueryService _stateTypeQueryService;

        public StateQueryService(IStateRepository stateRepository,
            IStateTypeQueryService stateTypeQueryService)
        {
            _stateRepository = stateRepository ?? throw new ArgumentNullException(nameof(stateRepository));
            _stateTypeQueryService = stateTypeQueryService;
        }

        public async Task<StateDomainQueryResponse> QueryAsync(StateDomainQuery query)
        {
            _ = query ?? throw new ArgumentNullException(nameof(query));
            
            var stateQuery = _stateRepository.All;
            if (query.IntegrationOnly)
            {
                // The limit takes every tagged type in one page; the service fetches Limit + 1 rows.
                var stateTypes = await _stateTypeQueryService.QueryAsync(new StateTypeDomainQuery { Tag = "Integration", Limit = int.MaxValue - 1 });
                var stateTypeIds = stateTypes.StateTypes.Select(x => x.Id);
                stateQuery = stateQuery.Where(e => stateTypeIds.Contains(e.TypeId));
            }

            if (query.SourceIds?.Count > 0)
            {
                stateQuery = stateQuery.Where(e => query.SourceIds.Contains(e.SourceId));
            }

            if (query.StateTypeIds?.Count > 0)
            {
                stateQuery = stateQuery.Where(e => query.StateTypeIds.Contains(e.TypeId));
            }

            if (query.DivisionIds?.Count > 0)
            {
                stateQuery = stateQuery.Where(e => query.DivisionIds.Contains(e.SourceDivisionId));
            }

            if (query.Cursor != null)
            {
                // The cursor is the id of the first row of the next page, so the comparison is
                // inclusive and that row is not skipped.
                stateQuery = stateQuery.Where(e => e.Id <= query.Cursor.Value);
            }

            stateQuery = stateQuery.OrderByDescending(e => e.Id);
            
            // One extra row is read only to learn whether another page exists.
            var result = await stateQuery.Take(query.Limit + 1).ToListAsync();

            return new StateDomainQueryResponse
            {
                States = result.Take(query.Limit).ToList(),
                NextCursor = result.Count <= query.Limit ? null : result[query.Limit].Id,
            };
        }
    }
}
