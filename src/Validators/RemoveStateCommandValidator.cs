/*
 * Rejects a remove-state command that lacks either the state id or its concurrency token, and
 * reports each missing field with its own message.
 */
using Ixdalin.States.Api.Application.Commands;
using FluentValidation;

namespace Ixdalin.States.Api.Application.Validators
{
    internal class RemoveStateCommandValidator : AbstractValidator<RemoveStateCommand>
    {
        public RemoveStateCommandValidator()
        {
            RuleFor(command => command.StateId).NotEmpty()
                .WithMessage("State id cannot be empty");

            // Only the token's presence is checked, not its value.
            RuleFor(command => command.ConcurrencyToken).NotEmpty()
                .WithMessage("State concurrency token cannot be empty");
        }
    }
}
