namespace TvSeries.Models
{
    /// <summary>
    /// A watched episode as stored in Settings.
    /// </summary>
    public class EpisodeModel
    {
        public string imdbID { get; set; }
        public string Title { get; set; }
        public string Runtime { get; set; }
    }
}
