/*
 * Serves the list of state types over HTTP. Query-string filters and an opaque cursor become a
 * StateTypeDomainQuery, and the query service returns one page. The page's next cursor is encoded
 * again before it goes back. Cursors pass through ICursorTransform as strings in both directions,
 * so the client only ever sees the encoded form.
 */
using System;
using System.Threading.Tasks;
using Ixdalin.States.Api.Application.Queries;
using Ixdalin.States.Api.Application.Queries.Models;
using Ixdalin.States.Api.Application.Services.Queries;
using Microsoft.AspNetCore.Mvc;

namespace Ixdalin.States.Api.Controllers
{
    [ApiController]
    [Route("api/v1/statetypes")]
    public class StateTypesController : ControllerBase
    {
        private readonly IStateTypeQueryService _stateTypeQueryService;
        private readonly ICursorTransform _cursorTransform;

        public StateTypesController(IStateTypeQueryService stateTypeQueryService, ICursorTransform cursorTransform)
        {
            _stateTypeQueryService = stateTypeQueryService ?? throw new ArgumentNullException(nameof(stateTypeQueryService));
            _cursorTransform = cursorTransform ?? throw new ArgumentNullException(nameof(cursorTransform));
        }

        [HttpGet]
        public async Task<IActionResult> Get(string id, string name, string category, string tag, string cursor, int? limit)
        {
            var query = new StateTypeDomainQuery
            {
                Id = id,
                Name = name,
                Category = category,
                Tag = tag,
                Cursor = cursor == null ? null : _cursorTransform.DecodeString(cursor)
            };
            // Limit is copied only when the client sent one, so an absent limit leaves whatever
            // default the query object starts with.
            if (limit.HasValue) query.Limit = limit.Value;

            var response = await _stateTypeQueryService.QueryAsync(query);
            return Ok(new
            {
                response.StateTypes,
                NextCursor = response.NextCursor == null ? null : _cursorTransform.EncodeString(response.NextCursor)
            });
        }
    }
}
