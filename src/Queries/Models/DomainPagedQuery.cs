/*
 * Base for cursor-paged queries; Limit defaults to 100 items per page.
 */
namespace Ixdalin.States.Api.Application.Queries.Models
{
    public class DomainPagedQuery<T>
    {
        public T Cursor { get; set; }
        public int Limit { get; set; } = 100;
    }
}
