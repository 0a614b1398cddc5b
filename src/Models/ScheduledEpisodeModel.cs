using System;

namespace TvSeries.Models
{
    /// <summary>
    /// An episode not yet released; IsScheduled is set once its reminder is.
    /// </summary>
    public class ScheduledEpisodeModel
    {
        public string imdbID { get; set; }
        public string ShowImdbID { get; set; }
        /// <summary>The show's title with season and episode, such as "Show Title 7.6".</summary>
        public string Title { get; set; }
        public DateTime ReleaseDate { get; set; }
        public bool IsScheduled { get; set; }
    }
}
