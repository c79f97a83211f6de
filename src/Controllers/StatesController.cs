/*
 * Exposes states over HTTP. A read builds a StateDomainQuery from repeated query-string lists and
 * an integer cursor, runs it through the state query service and maps the domain states to the API
 * model with AutoMapper. A write turns the request into a command, sends it through MediatR and
 * passes the command's ApiResponse to Reply, which picks the status code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.States.Api.Application.Commands;
using Ixdalin.States.Api.Application.Queries;
using Ixdalin.States.Api.Application.Queries.Models;
using Ixdalin.States.Api.Application.Services.Queries;
using Ixdalin.States.Api.Models;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Ixdalin.States.Api.Controllers
{
    /// <summary>
    /// Queries states and hands each change to its command. A command's response goes back with
    /// its error code as the status.
    /// </summary>
    [ApiController]
    [Route("api/v1/states")]
    public class StatesController : ControllerBase
    {
        private readonly IMediator _mediator;
        private readonly IStateQueryService _stateQueryService;
        private readonly ICursorTransform _cursorTransform;
        private readonly IMapper _mapper;

        public StatesController(IMediator mediator, IStateQueryService stateQueryService, ICursorTransform cursorTransform, IMapper mapper)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _stateQueryService = stateQueryService ?? throw new ArgumentNullException(nameof(stateQueryService));
            _cursorTransform = cursorTransform ?? throw new ArgumentNullException(nameof(cursorTransform));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        [HttpGet]
        public async Task<IActionResult> Get(
            [FromQuery] List<string> sourceIds,
            [FromQuery] List<string> stateTypeIds,
            [FromQuery] List<string> divisionIds,
            bool integrationOnly,
            string cursor,
            int? limit)
        {
            // Each list binds from repeated keys, so ?sourceIds=a&sourceIds=b gives two source
            // ids; a missing integrationOnly binds as false.
            var query = new StateDomainQuery
            {
                SourceIds = sourceIds,
                StateTypeIds = stateTypeIds,
                DivisionIds = divisionIds,
                IntegrationOnly = integrationOnly,
                Cursor = cursor == null ? null : _cursorTransform.DecodeInt(cursor)
            };
            if (limit.HasValue) query.Limit = limit.Value;

            var response = await _stateQueryService.QueryAsync(query);
            // Unlike the commands, a query answers 200 with an anonymous object. A next cursor of
            // 42 goes out as the base 64 of the text "42".
            return Ok(new
            {
                States = _mapper.Map<List<State>>(response.States),
                NextCursor = response.NextCursor == null ? null : _cursorTransform.EncodeInt(response.NextCursor.Value)
            });
        }

        [HttpPost]
        public async Task<IActionResult> Post(State state) =>
            Reply(await _mediator.Send(new AddStateCommand(state.SourceId, state.SourceDivisionId, state.TypeId, state.Value, state.LastUpdated)));

        /// <summary>
        /// Only the division, value, row version and time are taken from the body, and the route id
        /// picks the state. Any Id, SourceId or TypeId in the body is not passed on.
        /// </summary>
        [HttpPut("{id:int}")]
        public async Task<IActionResult> Put(int id, State state) =>
            Reply(await _mediator.Send(new UpdateStateCommand(id, state.SourceDivisionId, state.Value, state.RowVersion, state.LastUpdated)));

        /// <summary>
        /// The concurrency token is the state's RowVersion in base 64.
        /// </summary>
        [HttpDelete("{id:int}")]
        public async Task<IActionResult> Delete(int id, [FromQuery] byte[] concurrencyToken) =>
            Reply(await _mediator.Send(new RemoveStateCommand(id, concurrencyToken)));

        /// <summary>
        /// With no id in the route, the source id comes from the query string, as in DELETE
        /// api/v1/states?sourceId=x.
        /// </summary>
        [HttpDelete]
        public async Task<IActionResult> DeleteEntityStates(string sourceId) =>
            Reply(await _mediator.Send(new RemoveEntityStatesCommand(sourceId)));

        /// <summary>
        /// Relies on Error being set whenever Successful is false. A save that hits a concurrency
        /// conflict, for instance, answers 409 with the response as its body.
        /// </summary>
        private IActionResult Reply(ApiResponse response) =>
            StatusCode(response.Successful ? StatusCodes.Status200OK : response.Error.Code, response);
    }
}
