namespace TvSeries.Models
{
    /// <summary>
    /// A series as OMDb gives it, in a search result or by its imdbID.
    /// </summary>
    public class ShowModel
    {
        public string imdbID { get; set; }
        public string Title { get; set; }
        public string Year { get; set; }
        public string Rated { get; set; }
        public string Released { get; set; }
        public string Writer { get; set; }
        public string Actors { get; set; }
        public string Plot { get; set; }
        public string Poster { get; set; }
        public string imdbRating { get; set; }
        public int totalSeasons { get; set; }
    }
}
