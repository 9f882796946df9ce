/*
 * Registers the communication services with a Microsoft dependency injection container, in two
 * variants. InitCommunication makes every service a singleton, so the whole container lifetime
 * shares one instance. InitCommunicationForWeb makes most services scoped, one instance per scope,
 * such as per request in ASP.NET Core. If both run on the same collection, the later registration
 * of each interface is the one resolved.
 */
using Communication.Services;
using Microsoft.Extensions.DependencyInjection;
using PcTool.Communication.Abstractions;

namespace PcTool.Communication
{
    public static class Bootstrapper
    {
        public static void InitCommunication(IServiceCollection services)
        {
            services.AddSingleton<IDrive, DriveFacade>();
            services.AddSingleton<IBICOService, BicoService>();
            services.AddSingleton<ICCIService, CciService>();
            services.AddSingleton<ICommissioningService, CommissioningClient>();
            services.AddSingleton<IParameterService, DriveParameterService>();
            services.AddSingleton<ITraceService, TraceService>();
            services.AddSingleton<ICommunication, OmsCommunication>();
            services.AddSingleton<IS7DosService, DeviceScanner>();
            services.AddSingleton<ILogger, NullLogger>();
        }

        public static void InitCommunicationForWeb(IServiceCollection services)
        {
            services.AddScoped<IDrive, DriveFacade>();
            services.AddScoped<IBICOService, BicoService>();
            services.AddScoped<ICCIService, CciService>();
            services.AddScoped<ICommissioningService, CommissioningClient>();
            services.AddScoped<IParameterService, DriveParameterService>();
            services.AddScoped<ITraceService, TraceService>();
            services.AddScoped<ICommunication, OmsCommunication>();
            // Unlike the services above, the scanner and logger stay singletons here, so every
            // scope shares one DeviceScanner and one NullLogger.
            services.AddSingleton<IS7DosService, DeviceScanner>();
            services.AddSingleton<ILogger, NullLogger>();
        }
    }
}
