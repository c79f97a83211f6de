/*
 * Immutable MediatR request to change an existing state's value and division, with the caller's
 * concurrency token and an optional creation time. The state type is not included because the
 * handler reads it from the stored state.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ixdalin.States.Api.Models;
using MediatR;

namespace Ixdalin.States.Api.Application.Commands
{
    internal class UpdateStateCommand : IRequest<ApiResponse<State>>
    {
        [DataMember]
        [Required]
        public int StateId { get; }
        [DataMember]
        [Required]
        public string StateSourceDivisionId { get; }
        [DataMember]
        [Required]
        public string StateValue { get; }
        [DataMember]
        [Required]
        public byte[] ConcurrencyToken { get; }
        /// <summary>
        /// Null means no time was supplied; the handler then leaves the time out of its no-change
        /// test.
        /// </summary>
        [DataMember]
        public DateTimeOffset? CreationTime { get; }

        public UpdateStateCommand(int stateId, string divisionId, string value, byte[] concurrencyToken, DateTimeOffset? creationTime = null)
        {
            StateId = stateId;
            StateSourceDivisionId = divisionId;
            StateValue = value;
            ConcurrencyToken = concurrencyToken;
            CreationTime = creationTime;
        }
    }
}
