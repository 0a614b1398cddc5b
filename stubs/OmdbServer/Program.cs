// Stand-in for the OMDb web API, which these machines can't reach: a small HTTP server on loopback that
// answers OMDb-shaped JSON computed from its own made-up data in omdb.json.
//   ?s=text            the series whose title holds the text
//   ?i=id              a series' or an episode's details
//   ?i=id&Season=n     that season's list of episodes
// Usage: OmdbServer [port]   (default 5057)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace OmdbServer
{
    public static class Omdb
    {
        static readonly JsonArray Series = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "omdb.json"))).AsArray();

        static void Main(string[] args)
        {
            Console.WriteLine("OMDb stand-in at " + Start(args.Length > 0 ? int.Parse(args[0]) : 5057));
            Task.Delay(-1).Wait();
        }

        /// <summary>Serves on 127.0.0.1 at the port in the background and gives the address.</summary>
        public static string Start(int port)
        {
            var address = $"http://127.0.0.1:{port}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    var query = context.Request.QueryString;
                    JsonObject answer;
                    try { answer = Answer(query["s"], query["i"], query["Season"]); }
                    catch (Exception) { answer = Error("Incorrect IMDb ID."); }
                    var body = Encoding.UTF8.GetBytes(answer.ToJsonString());
                    context.Response.ContentType = "application/json";
                    await context.Response.OutputStream.WriteAsync(body);
                    context.Response.Close();
                }
            });
            return address;
        }

        static JsonObject Answer(string search, string id, string season)
        {
            if (search != null)
            {
                // Every matching series comes in one answer, with totalResults equal to their
                // count; OMDb itself gives ten results per page and takes a page number.
                var found = Series.Where(s => ((string)s["Title"]).Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
                if (found.Count == 0) return Error("Series not found!");
                return new JsonObject
                {
                    ["Search"] = new JsonArray(found.Select(s => (JsonNode)new JsonObject
                    {
                        ["Title"] = (string)s["Title"], ["Year"] = (string)s["Year"], ["imdbID"] = (string)s["imdbID"],
                        ["Type"] = "series", ["Poster"] = (string)s["Poster"]
                    }).ToArray()),
                    ["totalResults"] = found.Count.ToString(), ["Response"] = "True"
                };
            }

            // An episode's id is its series' id with the season and number: tt9100001s2e3.
            var parts = (id ?? "").Split('s', 'e');
            var series = Series.FirstOrDefault(s => (string)s["imdbID"] == parts[0]);
            if (series == null) return Error("Incorrect IMDb ID.");
            var seasons = series["Seasons"].AsArray();

            if (parts.Length == 3)
            {
                var number = int.Parse(parts[1]);
                var episode = int.Parse(parts[2]);
                return Episode(series, number, episode, true);
            }

            if (season == null)
            {
                var details = Details(series);
                details["Type"] = "series";
                details["totalSeasons"] = seasons.Count.ToString();
                return details;
            }

            if (!int.TryParse(season, out var n) || n < 1 || n > seasons.Count) return Error("Series or season not found!");
            return new JsonObject
            {
                ["Title"] = (string)series["Title"], ["Season"] = n.ToString(), ["totalSeasons"] = seasons.Count.ToString(),
                ["Episodes"] = new JsonArray(Enumerable.Range(1, seasons[n - 1].AsArray().Count).Select(e => (JsonNode)Episode(series, n, e, false)).ToArray()),
                ["Response"] = "True"
            };
        }

        // Data holds an episode as [title, release date, runtime]; details take the rest from the series.
        static JsonObject Episode(JsonNode series, int season, int episode, bool details)
        {
            var data = series["Seasons"][season - 1][episode - 1];
            var released = DateTime.Parse((string)data[1], CultureInfo.InvariantCulture);
            var answer = details ? Details(series) : new JsonObject { ["Response"] = "True" };
            answer["Title"] = (string)data[0];
            answer["Released"] = details ? released.ToString("dd MMM yyyy", CultureInfo.InvariantCulture) : (string)data[1];
            answer["Episode"] = episode.ToString();
            answer["imdbID"] = $"{series["imdbID"]}s{season}e{episode}";
            if (details)
            {
                answer["Year"] = released.Year.ToString();
                answer["Season"] = season.ToString();
                answer["Runtime"] = (string)data[2];
                answer["seriesID"] = (string)series["imdbID"];
                answer["Type"] = "episode";
            }
            return answer;
        }

        static JsonObject Details(JsonNode series)
        {
            var details = new JsonObject();
            foreach (var field in new[] { "Title", "Year", "Rated", "Released", "Runtime", "Writer", "Actors", "Plot", "Poster", "imdbRating", "imdbID" })
                details[field] = (string)series[field];
            details["Response"] = "True";
            return details;
        }

        static JsonObject Error(string message) => new JsonObject { ["Response"] = "False", ["Error"] = message };
    }
}
