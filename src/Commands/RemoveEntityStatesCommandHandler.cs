/*
 * Deletes every state whose SourceId matches the request. It loads the matching states, stages a
 * delete for each using that state's own row version, marks each one removed, then commits once
 * through the unit of work. A source with no states succeeds without saving. A failed save is
 * reported with the error code and exception the save returned.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.States.Api.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class RemoveEntityStatesCommandHandler : IRequestHandler<RemoveEntityStatesCommand, ApiResponse>
    {
        private readonly ILogger<RemoveEntityStatesCommandHandler> _logger;
        private readonly IStateRepository _statesRepository;

        public RemoveEntityStatesCommandHandler(ILogger<RemoveEntityStatesCommandHandler> logger, IStateRepository statesRepository)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _statesRepository = statesRepository ?? throw new ArgumentNullException(nameof(statesRepository));
        }

        public async Task<ApiResponse> Handle(RemoveEntityStatesCommand request, CancellationToken cancellationToken)
        {
            if(request == null) throw new ArgumentNullException(nameof(request));

            // Loaded into a list up front, so Count can be logged and the loop works on a fixed
            // set.
            var states = await _statesRepository.All.Where(x => x.SourceId == request.StateSourceId).ToListAsync();

            _logger.LogInformation("Deleting {0} states for entity: {1}", states.Count, request.StateSourceId);
            // Zero matches counts as success and skips the save.
            if(states.Count < 1)
            {
                return ApiResponse.Success;
            }

            foreach(var state in states)
            {
                // Each delete uses the state's own current RowVersion, so only concurrent changes
                // made after the read conflict. RemoveState records the domain event that the save
                // dispatches to the in-memory updater.
                await _statesRepository.DeleteAsync(state.Id, state.RowVersion);
                state.RemoveState();
            }

            // One save covers all the deletes staged and the RemoveState calls made in the loop.
            var response = await _statesRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
            return response.Successful
                ? ApiResponse.Success
                : ApiResponse.Failed(response.Error.Code, response.Error.Exception);
        }
    }
}
