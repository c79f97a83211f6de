/*
 * Paged state query with a nullable int cursor. It carries lists of source, state type and
 * division ids plus an IntegrationOnly flag.
 */
using System.Collections.Generic;

namespace Ixdalin.States.Api.Application.Queries.Models
{
    public class StateDomainQuery : DomainPagedQuery<int?>
    {
        public IList<string> SourceIds { get; set; }
        public IList<string> StateTypeIds { get; set; }
        public IList<string> DivisionIds { get; set; }
        public bool IntegrationOnly { get; set; }
    }
}
