/*
 * Immutable MediatR request naming the source whose states should all be removed; the handler
 * answers with an ApiResponse that has no payload.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ixdalin.States.Api.Models;
using MediatR;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class RemoveEntityStatesCommand : IRequest<ApiResponse>
    {
        [DataMember]
        [Required]
        public string StateSourceId { get; }

        public RemoveEntityStatesCommand(string sourceId)
        {
            StateSourceId = sourceId;
        }
    }
}
