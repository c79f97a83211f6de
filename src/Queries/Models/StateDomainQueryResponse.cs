/*
 * One page of domain states with a nullable int cursor; States starts as an empty list rather than
 * null.
 */
using System.Collections.Generic;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;

namespace Ixdalin.States.Api.Application.Queries.Models
{
    public class StateDomainQueryResponse : DomainPagedResponse<int?>
    {
        public IReadOnlyList<State> States { get; set; } = new List<State>();
    }
}
