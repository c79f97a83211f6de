/*
 * A MediatR pipeline step runs every validator registered for a request before the request reaches
 * its handler. It gathers the errors from all validators into one list. If any errors remain, it
 * throws a domain exception that wraps a FluentValidation exception listing them. Otherwise it
 * passes control to the next step and returns that step's response.
 */
namespace Ixdalin.States.Api.Application.Behaviors
{
    #region Usings

    using FluentValidation;
    using FluentValidation.Results;
    using MediatR;
    using Ixdalin.States.Domain.Exceptions;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// ValidatorBehavior.
    /// </summary>
    internal class ValidatorBehavior<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse>
    {
        #region Fields

        private readonly IValidator<TRequest>[] _validators;

        #endregion

        #region Constructors

        public ValidatorBehavior(IValidator<TRequest>[] validators) { this._validators = validators; }

        #endregion

        #region Implementation of IPipelineBehavior<in TRequest,TResponse>

        public async Task<TResponse> Handle(TRequest request, CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
        {
            // Validators run concurrently; the sequence is forced once, so reading the results
            // below does not start every validation again.
            IEnumerable<Task<ValidationResult>> results = this._validators.Select(validator => validator.ValidateAsync(request, cancellationToken)).ToList();
            await Task.WhenAll(results);
            // The results are read synchronously here because WhenAll has already completed every
            // task; null errors are dropped.
            var failures = results
                .SelectMany(result => result.GetAwaiter().GetResult().Errors)
                .Where(error => error != default)
                .ToList();
            // With no validators or no errors, the request goes straight on to next.
            if (failures.Count > 0)
            {
                throw new StatesDomainException($"Command Validation Errors for type {typeof(TRequest).Name}",
                    new ValidationException("Validation exception", failures));
            }
            return await next();
        }

        #endregion
    }
}
