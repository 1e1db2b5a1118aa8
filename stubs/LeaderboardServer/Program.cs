// Stands in for the game's leaderboard server. POST /leaderboard with the URL-form fields id,
// name, age, gender, email, device and score keeps the player's best score (by id) in memory and
// answers {"player":{"id","name","score","rank"},"others":[{"id","name","score"},...]}: the rank
// counts the players with a higher score, and others are the ten best other players, best first.
// Listens on 127.0.0.1, port from the first argument or LEADERBOARD_PORT (default 5080).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

class Entry
{
    public string id { get; set; }
    public string name { get; set; }
    public int score { get; set; }
}

static class Program
{
    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("LEADERBOARD_PORT") ?? "5080";
        var scores = new Dictionary<string, Entry>();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Leaderboard server listening on http://127.0.0.1:" + port + "/leaderboard");

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;

            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/leaderboard")
            {
                response.StatusCode = 404;
                response.Close();
                continue;
            }

            NameValueCollection form;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());

            string id = form["id"];
            int score = int.Parse(form["score"]);
            Entry entry;
            if (!scores.TryGetValue(id, out entry))
            {
                entry = new Entry { id = id, score = score };
                scores[id] = entry;
            }
            entry.name = form["name"];
            entry.score = Math.Max(entry.score, score);

            var others = scores.Values.Where(e => e != entry).OrderByDescending(e => e.score).ToList();
            int rank = 1 + others.Count(e => e.score > entry.score);
            string json = JsonSerializer.Serialize(new
            {
                player = new { entry.id, entry.name, entry.score, rank },
                others = others.Take(10)
            });
            Console.WriteLine("Score " + score + " from " + entry.name + " (" + id + "): best " + entry.score + ", rank " + rank);

            byte[] body = Encoding.UTF8.GetBytes(json);
            response.ContentType = "application/json";
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
