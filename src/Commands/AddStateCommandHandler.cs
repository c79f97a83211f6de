/*
 * Handles AddStateCommand by looking up the referenced state type and rejecting the value unless
 * at least one of the type's value types validates it. It then builds a domain state, records the
 * added value on it, stages it through the state repository and commits through the unit of work.
 * A failed check returns NotFound or BadRequest before the repository is touched. A failed save
 * becomes an ApiError, falling back to 500 and "Unknown error" when the save result has no error
 * details.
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
using DomainState = Ixdalin.States.Domain.AggregatesModel.StatesAggregate.State;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class AddStateCommandHandler : IRequestHandler<AddStateCommand, ApiResponse<State>>
    {
        private readonly IStateRepository _stateRepository;
        private readonly IStateTypeRepository _stateTypeRepository;
        private readonly IMapper _mapper;

        public AddStateCommandHandler(
            IStateRepository stateRepository,
            IStateTypeRepository stateTypeRepository,
            IMapper mapper)
        {
            _stateRepository = stateRepository ?? throw new ArgumentNullException(nameof(stateRepository));
            _stateTypeRepository = stateTypeRepository ?? throw new ArgumentNullException(nameof(stateTypeRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<ApiResponse<State>> Handle(AddStateCommand request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Verify the state type exists and validates the value.
            var type =  await _stateTypeRepository.GetAsync(request.StateTypeId);
            // A null lookup means the type id is unknown, so no state is created.
            if (type == null)
            {
                return ApiResponse.Failed<State>(HttpStatusCode.NotFound, "The referenced state type was not found");
            }
            // Any() means one accepting value type is enough; a type with no value types rejects
            // every value.
            if(!type.StateValueTypes.Any(x => x.Validate(request.StateValue)))
            {
                return ApiResponse.Failed<State>(HttpStatusCode.BadRequest, "The provided state value is not accepted.");
            }

            // Create the new state
            var state = new DomainState
            {
                SourceId = request.StateSourceId,
                SourceDivisionId = request.StateSourceDivisionId,
                TypeId = request.StateTypeId
            };
            // Runs before AddAsync, so the value, division and creation time are on the entity
            // when it is staged.
            state.AddedState(request.StateValue, request.StateSourceDivisionId, request.CreationTime);

            // Persist the state
            var addedState = await _stateRepository.AddAsync(state);

            // Save changes and build response
            var response = await _stateRepository.UnitOfWork.SaveEntitiesAsync(cancellationToken);
            // Mapping runs after SaveEntitiesAsync, so the payload reflects the entity as it
            // stands after the commit.
            return response.Successful
                ? new ApiResponse<State>()
                {
                    Successful = true,
                    Payload = _mapper.Map<State>(addedState)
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
