using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.MMF.BraveLix.Logging;
using Torritix.MMF.BraveLix.Server.Factories;
using Torritix.MMF.BraveLix.Server.Filters;
using Torritix.MMF.BraveLix.Server.Formatters.BadRequestFormatter;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Helpers.ClientInformation;
using Torritix.MMF.BraveLix.Server.Infrastructure;
using Torritix.MMF.BraveLix.Server.Infrastructure.Options;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Middleware;
using Torritix.MMF.BraveLix.Server.Services;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;

namespace Torritix.MMF.BraveLix.Server;

/// <summary>
/// The web application of the BraveLix plugin: the OpenAI and Llama Stack routes over the models
/// that the model management SDK gives, behind the request checks of the policy.
/// </summary>
public class Startup
{
    private readonly IConfiguration _configuration;
    private readonly IAgent _agent;
    private readonly ILog _log;
    private readonly IProAIStudioPolicy _policy;

    public Startup(IConfiguration configuration, IAgent agent, ILog log, IProAIStudioPolicy policy)
    {
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        _agent = agent;
        _log = log;
        _policy = policy ?? throw new ArgumentNullException(nameof(policy));
    }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddLogging(builder =>
        {
            builder.ClearProviders();
            if (_log is not null)
                builder.AddProvider(new DCFCommonLoggerProvider(_log));
        });

        var policyManager = new ProAIStudioPolicyManager();
        policyManager.Update(_policy);
        policyManager.IsPluginBasedServer = MMFSdkOptions.IsPluginBasedServer(_configuration);
        // Local requests only, unless the settings say otherwise.
        policyManager.IsLocalhostOnly = _configuration.GetValue<bool?>("MMFSdk:IsLocalhostOnly") ?? true;
        services.AddSingleton<IProAIStudioPolicyManager>(policyManager);

        services.AddSingleton<IMMFSdkFactory>(new MMFSdkFactory(_configuration, _agent, _log));
        // The SDK is asked for at the first request that needs a model, not at start.
        services.AddSingleton<IModelManagementSdk>(sp => sp.GetRequiredService<IMMFSdkFactory>().Create()
            ?? throw new InvalidOperationException("The model management SDK plugin is not available."));
        services.AddTransient<IModelCallerFactory, ModelCallerFactory>();
        services.AddTransient<IChatStreamerFactory, ChatStreamerFactory>();
        services.AddTransient<IModelRouteCore, ModelRouteCore>();
        services.AddSingleton<IFileService, FileService>();
        services.AddSingleton<IFilesValidator, FilesValidator>();
        services.AddSingleton<IImageProcessingHelper, ImageProcessingHelper>();
        services.AddSingleton<IAudioProcessingHelper, AudioProcessingHelper>();
        services.AddSingleton<ITcpConnectionInfoHelper, TcpConnectionInfoHelper>();
        services.AddSingleton<IApplicationSignatureHelper, ApplicationSignatureHelper>();
        services.AddSingleton<IBadRequestFormatter, DefaultBadRequestFormatter>();

        services.AddControllers()
            .AddApplicationPart(typeof(Startup).Assembly)
            .AddNewtonsoftJson()
            .ConfigureApiBehaviorOptions(options =>
            {
                // Bad requests answer in the OpenAI error form.
                options.InvalidModelStateResponseFactory = context =>
                {
                    var formatter = context.HttpContext.RequestServices.GetRequiredService<IBadRequestFormatter>();
                    var body = formatter.FormatAsBadRequestJsonAsync(new ValidationProblemDetails(context.ModelState), new JsonSerializerSettings())
                        .GetAwaiter().GetResult();
                    return new ContentResult { Content = body, ContentType = "application/json", StatusCode = StatusCodes.Status400BadRequest };
                };
            });
    }

    public void Configure(IApplicationBuilder app)
    {
        app.UseRouting();
        app.UseLocalhostOnly();
        app.UseMiddleware<LogActionMiddleware>();
        app.UseEndpoints(endpoints => endpoints.MapControllers());
    }
}
