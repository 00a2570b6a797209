// Stand-in for the game's server (not rebuilt): answers the `index` requests the game sends to
// https://game-server.example/index.php, from what was posted, kept in memory. Listens on 127.0.0.1 only,
// where WWW's proxy setting points: it takes the proxy's CONNECT itself, then speaks TLS as
// game-server.example with a certificate of its own, made at start (CertificateFile, for GAME_WWW_CA).
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServerProgram
{
    // Port from GAME_SERVER_PORT, default 5080.
    public static void Main(string[] args)
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string url = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "5080" : port);
        WebApplication app = Start(url);
        Console.WriteLine("Game server stand-in: GAME_WWW_PROXY=" + url + " GAME_WWW_CA=" + CertificateFile);
        app.WaitForShutdown();
    }

    // The PEM file of the certificate the last started server presents.
    public static string CertificateFile { get; private set; }

    // Starts a server with an empty store on url (e.g. http://127.0.0.1:5080, the proxy address) and
    // returns it running; its GameServerStore is app.Services.GetRequiredService<GameServerStore>().
    public static WebApplication Start(string url)
    {
        Uri at = new Uri(url);
        X509Certificate2 certificate = Certificate(Path.Combine(Path.GetTempPath(), "game-server-" + at.Port + ".pem"));
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddSingleton<GameServerStore>();
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Parse(at.Host), at.Port, listen =>
        {
            listen.Use(next => async connection => { if (await Tunnel(connection.Transport)) await next(connection); });
            listen.UseHttps(certificate);
        }));
        WebApplication app = builder.Build();
        app.MapMethods("/index.php", new[] { "GET", "POST" }, Handle);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static async Task<IResult> Handle(HttpContext context, GameServerStore store)
    {
        HttpRequest req = context.Request;
        IFormCollection form = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
        Func<string, string> field = name =>
        {
            string v = form[name];
            return v ?? (string)req.Query[name] ?? "";
        };
        string now = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        switch (field("index"))
        {
            case "get_time":
                return Results.Text(now);
            case "info":
                store.RecordInfo(field("android_id"), field("facebook_id"), field("user_name"), field("country"), field("data_stage"));
                return Results.Json(new Dictionary<string, object>
                {
                    { "curr_time", now },
                    { "update", new { title = store.UpdateTitle, message = store.UpdateMessage, url = store.UpdateUrl, force = store.ForceUpdate } },
                    { "main_ads", new { type = store.MainAdsType, ads_id = store.MainAdsId } },
                    { "default_ads", new { type = store.DefaultAdsType, ads_id = store.DefaultAdsId } },
                });
            case "push_astage_data":
                store.RecordScore(field("android_id"), field("facebook_id"), Int(field("world")), Int(field("stage")), Int(field("high_score")));
                return Results.Json(new { result = "ok" });
            case "lb_single":
                return Results.Json(store.Leaderboard(Int(field("world")), Int(field("stage")), Int(field("from")),
                    field("num") == "" ? 10 : Int(field("num")), field("facebook_id"), field("android_id")));
            case "backup":
                store.Backup(field("facebook_id"), field("data_backup"));
                return Results.Json(new { result = "ok" });
            default:
                return Results.BadRequest("unknown index");
        }
    }

    // A self-signed certificate for game-server.example; its public part is written to file.
    static X509Certificate2 Certificate(string file)
    {
        var request = new CertificateRequest("CN=game-server.example", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("game-server.example");
        request.CertificateExtensions.Add(names.Build());
        X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        File.WriteAllText(file, certificate.ExportCertificatePem());
        CertificateFile = file;
        return certificate;
    }

    // Reads the proxy's CONNECT head and opens the tunnel; anything else is refused.
    static async Task<bool> Tunnel(IDuplexPipe transport)
    {
        while (true)
        {
            ReadResult read = await transport.Input.ReadAsync();
            string head = Encoding.ASCII.GetString(read.Buffer.ToArray());
            int end = head.IndexOf("\r\n\r\n");
            if (end >= 0)
            {
                transport.Input.AdvanceTo(read.Buffer.GetPosition(end + 4));
                if (!head.StartsWith("CONNECT ")) return false;
                await transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
                return true;
            }
            if (read.IsCompleted) return false;
            transport.Input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
        }
    }

    static int Int(string s)
    {
        int i;
        return int.TryParse(s, out i) ? i : 0;
    }
}
