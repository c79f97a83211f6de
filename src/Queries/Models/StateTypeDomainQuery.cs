/*
 * Paged state type query with a string id cursor; StateTypeQueryService skips each filter that is
 * left null.
 */
namespace Ixdalin.States.Api.Application.Queries.Models
{
    public class StateTypeDomainQuery : DomainPagedQuery<string>
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Tag { get; set; }
    }
}
