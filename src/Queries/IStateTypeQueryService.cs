namespace Ixdalin.States.Api.Application.Queries
{
    #region Usings

    using Ixdalin.States.Api.Application.Queries.Models;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Read side for state types, kept apart from state queries.
    /// </summary>
    public interface IStateTypeQueryService
    {
        /// <summary>
        /// Query state types from DB.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        Task<StateTypeDomainQueryResponse> QueryAsync(StateTypeDomainQuery query);
    }
}
