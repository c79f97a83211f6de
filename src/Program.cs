/*
 * Builds and runs the web host. Services are registered first, with Autofac as the container so
 * that assembly-scanned validators reach the MediatR validation behavior. The host is then built,
 * the SQLite schema is created if absent, a middleware turns validation failures into 400
 * responses, and the controllers are mapped. The context, repository and query services are scoped
 * to each request, while the state type list, the in-memory copy and the cursor transform are
 * shared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using FluentValidation;
using Ixdalin.States.Api.Application.Behaviors;
using Ixdalin.States.Api.Application.Notifiers;
using Ixdalin.States.Api.Application.Queries;
using Ixdalin.States.Api.Application.Services.Queries;
using Ixdalin.States.Api.Models;
using Ixdalin.States.Domain.AggregatesModel.StatesAggregate;
using Ixdalin.States.Domain.Exceptions;
using Ixdalin.States.Infrastructure;
using Ixdalin.States.Infrastructure.Repositories;
using MassTransit;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Ixdalin.States.Api
{
    /// <summary>
    /// Starts the states service: the store, the broker, the command pipeline and the HTTP routes.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var configuration = builder.Configuration;

            // Autofac resolves the validator arrays that ValidatorBehavior takes.
            builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
            builder.Host.ConfigureContainer<ContainerBuilder>(container =>
                container.RegisterAssemblyTypes(typeof(Program).Assembly).AsClosedTypesOf(typeof(IValidator<>)));

            var services = builder.Services;
            services.AddControllers();
            services.AddMediatR(typeof(Program).Assembly);
            // The open generic registration places ValidatorBehavior in the pipeline of every
            // MediatR request type.
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(ValidatorBehavior<,>));
            services.AddAutoMapper(typeof(Program).Assembly);

            services.AddDbContext<StatesContext>(options => options.UseSqlite(configuration.GetConnectionString("StatesDb")));
            services.AddScoped<IStateRepository, StateRepository>();
            // The state types are read once at start-up. A missing StateTypes section gives null,
            // which the repository turns into an empty list.
            services.AddSingleton<IStateTypeRepository>(new StateTypeRepository(configuration.GetSection("StateTypes").Get<List<StateType>>()));
            services.AddSingleton<IInMemoryStateRepository, InMemoryStateRepository>();
            services.AddScoped<IStateQueryService, StateQueryService>();
            services.AddScoped<IStateTypeQueryService, StateTypeQueryService>();
            services.AddSingleton<ICursorTransform, Base64CursorTransform>();

            services.AddScoped<IStateChangedNotifier, MessageBrokerNotifier>();
            // Without a RabbitMq:Host setting, the bus connects to localhost.
            services.AddMassTransit(bus => bus.UsingRabbitMq((context, rabbit) =>
                rabbit.Host(configuration["RabbitMq:Host"] ?? "localhost")));
            services.AddMassTransitHostedService();

            var app = builder.Build();
            // AddDbContext registers the context as scoped, so it is resolved inside a scope made
            // only for creating the schema and disposed right after.
            using (var scope = app.Services.CreateScope())
            {
                scope.ServiceProvider.GetRequiredService<StatesContext>().Database.EnsureCreated();
            }

            // A request that fails validation answers 400 with the message of every failed rule.
            app.Use(async (context, next) =>
            {
                // Only a domain exception that wraps a validation failure is caught, and any other
                // exception keeps propagating. Two failed rules with messages A and B give the
                // message "A; B".
                try
                {
                    await next();
                }
                catch (StatesDomainException ex) when (ex.InnerException is ValidationException validation)
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                    await context.Response.WriteAsJsonAsync(ApiResponse.Failed(HttpStatusCode.BadRequest,
                        string.Join("; ", validation.Errors.Select(error => error.ErrorMessage))));
                }
            });
            app.MapControllers();
            app.Run();
        }
    }
}
