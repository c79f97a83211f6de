/*
 * Updates an existing state. It loads the state, checks that the stored type still exists and
 * accepts the new value, and returns the current state without saving when nothing differs.
 * Otherwise it applies the new value, division and time to the entity, stages an update with the
 * caller's concurrency token and commits through the unit of work. On success the entity is mapped
 * to the API State; on a failed save an ApiError is returned with 500 and "Unknown error" as
 * fallbacks.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.States.Api.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using MediatR;
using State = Ixdalin.States.Api.Models.State;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class UpdateStateCommandHandler : IRequestHandler<UpdateStateCommand, ApiResponse<State>>
    {
        private readonly IStateRepository _statesRepository;
        private readonly IStateTypeRepository _stateTypeRepository;
        private readonly IMapper _mapper;

        public UpdateStateCommandHandler(
            IStateRepository statesRepository,
            IStateTypeRepository stateTypeRepository,
            IMapper mapper)
        {
            _statesRepository = statesRepository ?? throw new ArgumentNullException(nameof(statesRepository));
            _stateTypeRepository = stateTypeRepository ?? throw new ArgumentNullException(nameof(stateTypeRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<ApiResponse<State>> Handle(UpdateStateCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            var state = await _statesRepository.GetAsync(request.StateId);
            if (state == null)
            {
                return ApiResponse.Failed<State>(HttpStatusCode.NotFound, "The referenced state was not found");
            }

            // Verify the state type exists and validates the value.
            var type = await _stateTypeRepository.GetAsync(state.TypeId);
            if (type == null)
            {
                return ApiResponse.Failed<State>(HttpStatusCode.NotFound, "The referenced state type was not found");
            }
            if (!type.StateValueTypes.Any(x => x.Validate(request.StateValue)))
            {
                return ApiResponse.Failed<State>(HttpStatusCode.BadRequest, "The provided state value is not accepted.");
            }

            // No change detected in value, division or creation time. Moving on.
            if(string.Compare(state.Value, request.StateValue, StringComparison.Ordinal) == 0
                && state.SourceDivisionId == request.StateSourceDivisionId
                && (request.CreationTime == null || request.CreationTime == state.LastUpdated)) {
                return new ApiResponse<State>{
                    Successful = true,
                    Payload = _mapper.Map<State>(state)
                };
            }

            // Update the state to the new value
            state.UpdateState(request.StateValue, request.StateSourceDivisionId, request.CreationTime);
            // The caller's token is passed, not the loaded state.RowVersion.
            await _statesRepository.UpdateAsync(state, request.ConcurrencyToken);

            // Save changes and build response
            var response = await _statesRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
            return response.Successful
                ? new ApiResponse<State>()
                {
                    Successful = true,
                    Payload = _mapper.Map<State>(state)
                }
                : new ApiResponse<State>()
                {
                    Successful = false,
                    Error = new ApiError()
                    {
                        Code = response.Error?.Code ?? (int)HttpStatusCode.InternalServerError,
                        Exception = response.Error?.Exception,
                        Message = response.Error?.Exception?.Message ?? "Unknown error"
                    }
                };
        }
    }
}
