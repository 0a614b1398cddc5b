/*
 * The shows of one search answer; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace TvSeries.Models
{
    public class SearchResultModel
    {
        public List<ShowModel> Search { get; set; } = new List<ShowModel>();
    }
}
