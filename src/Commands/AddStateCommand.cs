/*
 * Immutable MediatR request that carries the source, division, state type and value for a new
 * state. Its handler answers with an ApiResponse that wraps the mapped State.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ixdalin.States.Api.Models;
using MediatR;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class AddStateCommand : IRequest<ApiResponse<State>>
    {
        [DataMember]
        [Required]
        public string StateSourceId { get; }
        [DataMember]
        [Required]
        public string StateSourceDivisionId { get; }
        [DataMember]
        [Required]
        public string StateTypeId { get; }
        [DataMember]
        [Required]
        public string StateValue { get; }
        /// <summary>
        /// Optional. It is passed unchanged, including when null, to the domain state's AddedState
        /// call.
        /// </summary>
        [DataMember]
        public DateTimeOffset? CreationTime { get; }

        public AddStateCommand(string sourceId, string divisionId, string typeId, string value, DateTimeOffset? creationTime = null)
        {
            StateSourceId = sourceId;
            StateSourceDivisionId = divisionId;
            StateTypeId = typeId;
            StateValue = value;
            CreationTime = creationTime;
        }
    }
}
