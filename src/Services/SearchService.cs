using System;
using System.Threading.Tasks;
using TvSeries.Models;

namespace TvSeries.Services
{
    /// <summary>
    /// Finds series by a part of their title.
    /// </summary>
    public class SearchService : BaseService, ISearchService
    {
        public Task<SearchResultModel> SearchAsync(string text)
        {
            return GetAsync<SearchResultModel>($"?s={Uri.EscapeDataString(text)}&type=series");
        }
    }
}
