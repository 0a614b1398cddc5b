using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TvSeries.Models;

namespace TvSeries.Services
{
    /// <summary>
    /// Reads a series, and the episodes of its seasons, by imdbID.
    /// </summary>
    public class ShowService : BaseService, IShowService
    {
        public Task<ShowModel> GetShowAsync(string showId)
        {
            return GetAsync<ShowModel>($"?i={Uri.EscapeDataString(showId)}");
        }

        /// <summary>
        /// Waits for the season's list of episodes, then for the details of each of them.
        /// </summary>
        public List<EpisodeDetails> GetEpisodes(string showId, string seasonId)
        {
            var season = GetAsync<JObject>($"?i={Uri.EscapeDataString(showId)}&Season={Uri.EscapeDataString(seasonId)}").Result;
            var ids = season["Episodes"]?.Select(t => (string)t["imdbID"]) ?? Enumerable.Empty<string>();

            return ids.Select(id => GetAsync<EpisodeDetails>($"?i={Uri.EscapeDataString(id)}").Result)
                      .Where(t => t.imdbID != null)
                      .ToList();
        }
    }
}
