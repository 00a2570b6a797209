// Stand-in for the game's server (not rebuilt): answers the `index` requests the game sends to
// http://game-server.example/index.php, from what was posted, kept in memory. Listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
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
        WebApplication app = Start("http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "5080" : port));
        Console.WriteLine("Game server stand-in on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }

    // Starts a server with an empty store on url (e.g. http://127.0.0.1:5080) and returns it running;
    // its GameServerStore is app.Services.GetRequiredService<GameServerStore>().
    public static WebApplication Start(string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddSingleton<GameServerStore>();
        WebApplication app = builder.Build();
        app.Urls.Add(url);
        app.MapMethods("/index.php", new[] { "GET", "POST" }, (Func<HttpContext, GameServerStore, Task<IResult>>)Handle);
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

    static int Int(string s)
    {
        int i;
        return int.TryParse(s, out i) ? i : 0;
    }
}
