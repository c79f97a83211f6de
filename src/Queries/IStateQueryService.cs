namespace Ixdalin.States.Api.Application.Queries
{
    #region Usings

    using Ixdalin.States.Api.Application.Queries.Models;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Read side for states, separate from the command pipeline.
    /// </summary>
    public interface IStateQueryService
    {
        /// <summary>
        /// Query states from DB.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        Task<StateDomainQueryResponse> QueryAsync(StateDomainQuery query);
    }
}
