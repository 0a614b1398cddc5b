namespace TvSeries.Models
{
    /// <summary>
    /// The stored summary of one season of a show.
    /// </summary>
    public class SeasonModel
    {
        public string Title { get; set; }
        public string SeasonId { get; set; }
        public string ShowId { get; set; }
        public int TotalEpisodes { get; set; }
        public int WatchedEpisodes { get; set; }

        public string Status
        {
            get { return WatchedEpisodes == 0 ? "Not watched" : $"Watched {WatchedEpisodes} of {TotalEpisodes}"; }
        }
    }
}
