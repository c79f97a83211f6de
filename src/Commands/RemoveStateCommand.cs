/*
 * Immutable MediatR request to remove one state by id. It carries the concurrency token, a byte
 * array, that the handler passes to the repository delete instead of the stored row version.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ixdalin.States.Api.Models;
using MediatR;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class RemoveStateCommand : IRequest<ApiResponse>
    {
        [DataMember]
        [Required]
        public int StateId { get; }
        [DataMember]
        [Required]
        public byte[] ConcurrencyToken { get; }

        public RemoveStateCommand(int stateId, byte[] concurrencyToken)
        {
            StateId = stateId;
            ConcurrencyToken = concurrencyToken;
        }
    }
}
