/*
 * Removes one state by loading it by id to confirm it exists, staging a delete with the caller's
 * concurrency token, marking the entity removed and committing through the unit of work. A missing
 * state yields NotFound. A failed save yields the error code and exception the save returned.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.States.Api.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class RemoveStateCommandHandler : IRequestHandler<RemoveStateCommand, ApiResponse>
    {
        private readonly IStateRepository _statesRepository;

        public RemoveStateCommandHandler(IStateRepository statesRepository)
        {
            _statesRepository = statesRepository ?? throw new ArgumentNullException(nameof(statesRepository));
        }

        public async Task<ApiResponse> Handle(RemoveStateCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            var state = await _statesRepository.GetAsync(request.StateId);
            if(state == null)
            {
                return ApiResponse.Failed(HttpStatusCode.NotFound, "The referenced state was not found");
            }

            // Passes the caller's token rather than the loaded state.RowVersion, tying the delete
            // to the version the caller supplied.
            await _statesRepository.DeleteAsync(request.StateId, request.ConcurrencyToken);
            state.RemoveState();

            var response = await _statesRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
            return response.Successful
                ? ApiResponse.Success
                : ApiResponse.Failed(response.Error.Code, response.Error.Exception);
        }
    }
}
