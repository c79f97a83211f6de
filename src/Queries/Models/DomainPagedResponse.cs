/*
 * Base for paged results; NextCursor tells the caller where the following page starts.
 */
namespace Ixdalin.States.Api.Application.Queries.Models
{
    public class DomainPagedResponse<T>
    {
        public T NextCursor { get; set; }
    }
}
