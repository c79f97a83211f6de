/*
 * Rejects an update-state command unless the state id, new value, source division and concurrency
 * token are all set; unlike adding, it does not require the type or the source.
 */
using Ixdalin.States.Api.Application.Commands;
using FluentValidation;

namespace Ixdalin.States.Api.Application.Validators
{
    internal class UpdateStateCommandValidator : AbstractValidator<UpdateStateCommand>
    {
        public UpdateStateCommandValidator()
        {
            RuleFor(command => command.StateId).NotEmpty()
                .WithMessage("State id cannot be empty");

            RuleFor(command => command.StateValue).NotEmpty()
                .WithMessage("State value cannot be empty");

            RuleFor(command => command.StateSourceDivisionId).NotEmpty()
                .WithMessage("State division identifier of source cannot be empty");

            // The only check on the token is that it is present; whether it matches a stored token
            // is not decided by this validator.
            RuleFor(command => command.ConcurrencyToken).NotEmpty()
                .WithMessage("State concurrency token cannot be empty");
        }
    }
}
