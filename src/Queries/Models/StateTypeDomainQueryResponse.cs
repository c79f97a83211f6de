/*
 * One page of state types with a string cursor; StateTypes starts as an empty list rather than
 * null.
 */
using System.Collections.Generic;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Api.Application.Queries.Models
{
    public class StateTypeDomainQueryResponse : DomainPagedResponse<string>
    {
        public IReadOnlyList<StateType> StateTypes { get; set; } = new List<StateType>();
    }
}
