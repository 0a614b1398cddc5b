/*
 * SearchService implements this with an OMDb series search by title text.
 */
using System.Threading.Tasks;
using TvSeries.Models;

namespace TvSeries.Services
{
    public interface ISearchService
    {
        Task<SearchResultModel> SearchAsync(string text);
    }
}
