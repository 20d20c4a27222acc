// Stands in for the two outside servers of the quiz-authoring tool, for headless runs and tests:
// the web service that Sender talks to (Service.cs) and the licence server
// behind LogInNew.url / zipFileUrl (Licence.cs), which always refuses. Loopback only.
//
//   dotnet run --project stubs/Server -- --service-port 5080 --licence-port 5081 --data DIR [--seed FILE]
//
// Port 0 picks a free port. On start it prints one line per address:
//   service: http://127.0.0.1:5080/
//   licence: http://127.0.0.1:5081/
// and runs until killed (Ctrl-C / SIGTERM stop it cleanly).
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace EnhancedServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int servicePort = 5080, licencePort = 5081;
            string data = Path.Combine(Path.GetTempPath(), "enhanced-server-data");
            string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--service-port": servicePort = int.Parse(next); i++; break;
                    case "--licence-port": licencePort = int.Parse(next); i++; break;
                    case "--data": data = Path.GetFullPath(next); i++; break;
                    case "--seed": seed = Path.GetFullPath(next); i++; break;
                    default:
                        Console.Error.WriteLine("usage: Server [--service-port N] [--licence-port M] [--data DIR] [--seed FILE]");
                        return 2;
                }
            }

            var service = new Service(seed, data);
            ListenOptions serviceListen = null, licenceListen = null;
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Limits.MaxRequestBodySize = null;   // uploaded zips may be large
                k.Listen(IPAddress.Loopback, servicePort, o => serviceListen = o);
                k.Listen(IPAddress.Loopback, licencePort, o => licenceListen = o);
            });
            builder.Services.Configure<FormOptions>(o => o.MultipartBodyLengthLimit = long.MaxValue);
            var app = builder.Build();

            // The two listeners are told apart by the local port (known once bound; ports may be 0).
            int actualService = servicePort, actualLicence = licencePort;
            app.Run(async ctx =>
            {
                try
                {
                    if (ctx.Connection.LocalPort == actualService) await service.Handle(ctx);
                    else await Licence.Handle(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("error: " + e.Message);
                    if (!ctx.Response.HasStarted) { ctx.Response.StatusCode = 500; await ctx.Response.WriteAsync("false"); }
                }
            });

            app.Start();
            actualService = ((IPEndPoint)serviceListen.EndPoint).Port;
            actualLicence = ((IPEndPoint)licenceListen.EndPoint).Port;
            service.BaseUrl = "http://127.0.0.1:" + actualService + "/";
            Console.WriteLine("service: " + service.BaseUrl);
            Console.WriteLine("licence: http://127.0.0.1:" + actualLicence + "/");
            Console.WriteLine("data: " + data);
            app.WaitForShutdownAsync().GetAwaiter().GetResult();
            return 0;
        }

        /// <summary>Reads a posted form (urlencoded or multipart). Repeated fields keep the last
        /// value, as PHP does (LogInNew reuses one WWWForm, so its fields pile up).</summary>
        public static async Task<IFormCollection> ReadForm(HttpContext ctx)
        {
            if (ctx.Request.HasFormContentType) return await ctx.Request.ReadFormAsync();
            using var reader = new StreamReader(ctx.Request.Body);
            string body = await reader.ReadToEndAsync();
            return new FormCollection(QueryHelpers.ParseQuery(body));
        }

        public static string Field(IFormCollection form, string name)
        {
            StringValues v = form[name];
            return v.Count == 0 ? null : v[v.Count - 1];
        }
    }
}
