/*
 * Rejects an add-state command unless its type, source, source division and value are all set;
 * every rule runs, so all failing properties are reported together rather than only the first.
 */
using Ixdalin.States.Api.Application.Commands;
using FluentValidation;

namespace Ixdalin.States.Api.Application.Validators
{
    internal class AddStateCommandValidator : AbstractValidator<AddStateCommand>
    {
        public AddStateCommandValidator()
        {
            // NotEmpty fails on null, on the type's default value and on blank strings, so an
            // unset identifier is caught.
            RuleFor(command => command.StateTypeId).NotEmpty()
                .WithMessage("State type identifier cannot be empty");

            RuleFor(command => command.StateSourceId).NotEmpty()
                .WithMessage("State source identifier cannot be empty");

            RuleFor(command => command.StateSourceDivisionId).NotEmpty()
                .WithMessage("State division identifier of source cannot be empty");

            RuleFor(command => command.StateValue).NotEmpty()
                .WithMessage("State value cannot be empty");
        }
    }
}
