// Stand-in for the game server's storage: players, their stage scores and backups, in memory.
using System.Collections.Generic;
using System.Linq;

public class GameServerStore
{
    // The config the info request hands out.
    public string UpdateTitle = "", UpdateMessage = "", UpdateUrl = "";
    public bool ForceUpdate;
    public string MainAdsType = "admob", MainAdsId = "admob-stand-in-unit";
    public string DefaultAdsType = "unity", DefaultAdsId = "unity-stand-in-game";

    public class Player
    {
        public string androidId, facebookId = "", userName = "", country = "none";
        public Dictionary<string, int> scores = new Dictionary<string, int>(); // "world.stage" -> best score
    }

    readonly List<Player> players = new List<Player>();
    public readonly Dictionary<string, string> Backups = new Dictionary<string, string>();

    // A device is known by its android id; its Facebook id, name and country are the last ones posted.
    Player Find(string androidId, string facebookId)
    {
        Player p = players.Find(x => x.androidId == androidId);
        if (p == null)
        {
            p = new Player { androidId = androidId };
            players.Add(p);
        }
        if (facebookId != "") p.facebookId = facebookId;
        return p;
    }

    // data_stage: "world.stage.score.time.combo," per stage; the device's posted scores replace its own.
    public void RecordInfo(string androidId, string facebookId, string userName, string country, string dataStage)
    {
        lock (this)
        {
            Player p = Find(androidId, facebookId);
            if (userName != "") p.userName = userName;
            if (country != "") p.country = country;
            foreach (string item in dataStage.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = item.Split('.');
                int score;
                if (f.Length >= 3 && int.TryParse(f[2], out score)) p.scores[f[0] + "." + f[1]] = score;
            }
        }
    }

    // Keeps the best score posted for the stage.
    public void RecordScore(string androidId, string facebookId, int world, int stage, int score)
    {
        lock (this)
        {
            Player p = Find(androidId, facebookId);
            int old;
            string key = world + "." + stage;
            if (!p.scores.TryGetValue(key, out old) || score > old) p.scores[key] = score;
        }
    }

    // Players with a score above 0 on the stage, best first; my_info for the asking player (position 0 when absent).
    public object Leaderboard(int world, int stage, int from, int num, string facebookId, string androidId)
    {
        lock (this)
        {
            string key = world + "." + stage;
            List<Player> ranked = players.Where(p => p.scores.ContainsKey(key) && p.scores[key] > 0)
                .OrderByDescending(p => p.scores[key]).ToList();
            // The asking device is known by its android id, as in info and push_astage_data.
            int me = ranked.IndexOf(Find(androidId, facebookId));
            return new
            {
                my_info = new
                {
                    position = me + 1,
                    data = me < 0 ? "0" : ranked[me].scores[key].ToString(),
                    country = me < 0 ? "none" : ranked[me].country,
                },
                leaderboard = ranked.Skip(from).Take(num).Select(p => new
                {
                    facebook_id = p.facebookId,
                    data = p.scores[key].ToString(),
                    user_name = p.userName,
                    country = p.country,
                }).ToList(),
            };
        }
    }

    public void Backup(string facebookId, string data)
    {
        lock (this) Backups[facebookId] = data;
    }
}
