/*
 * Reads a show asynchronously and a season's episodes synchronously; ShowService implements both.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TvSeries.Models;

namespace TvSeries.Services
{
    public interface IShowService
    {
        Task<ShowModel> GetShowAsync(string showId);
        List<EpisodeDetails> GetEpisodes(string showId, string seasonId);
    }
}
