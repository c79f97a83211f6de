/*
 * Holds the claim type URI naming the division granted to a caller, built from a shared base.
 */
namespace Ixdalin.States.Api.Authorization
{
    internal static class AccessApiClaimTypes
    {
        private const string ClaimsBase = "http://boschsecurity.com/claims";

        public const string GrantedDivision = ClaimsBase + "/granteddivision";
    }
}
