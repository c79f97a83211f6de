/*
 * AutoMapper profile that copies domain states to the API model by matching member names.
 */
using AutoMapper;
using DomainState = Ixdalin.States.Domain.AggregatesModel.StatesAggregate.State;

namespace Ixdalin.States.Api.Models
{
    public class StateProfile : Profile
    {
        public StateProfile() => CreateMap<DomainState, State>();
    }
}
