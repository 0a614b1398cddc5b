/*
 * Holds one episode's details as read from OMDb, plus a watched mark whose setter calls
 * NotifyPropertyChanged. The released text is parsed on every read, the displayed date string is
 * built from that, and ToEpisode keeps only id, title and runtime.
 */
using System;
using System.Globalization;

namespace TvSeries.Models
{
    /// <summary>
    /// An episode as OMDb gives it by its imdbID; IsWatched is the user's mark.
    /// </summary>
    public class EpisodeDetails : BaseModel
    {
        private bool _isWatched;

        public string imdbID { get; set; }
        public string Title { get; set; }
        public string Season { get; set; }
        public string Episode { get; set; }
        public string Year { get; set; }
        public string Rated { get; set; }
        public string Released { get; set; }
        public string Runtime { get; set; }
        public string Writer { get; set; }
        public string Actors { get; set; }
        public string Plot { get; set; }
        public string Poster { get; set; }
        public string imdbRating { get; set; }

        public bool IsWatched
        {
            get { return _isWatched; }
            set
            {
                _isWatched = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Null where OMDb has no date, such as "N/A".
        /// </summary>
        public DateTime? ReleasedDate
        {
            get
            {
                DateTime date;
                // Parsing uses the invariant culture, so "05 Mar 2017" gives 5 March 2017 on any
                // phone's language; a null Released fails and gives null too.
                return DateTime.TryParse(Released, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
            }
        }

        public string ReleasedDateString
        {
            // For example "05 Mar 2017" shows as "05.03.2017"; text that does not parse is shown
            // as it stands.
            get { return ReleasedDate?.ToString("dd.MM.yyyy") ?? Released; }
        }

        public EpisodeModel ToEpisode()
        {
            return new EpisodeModel { imdbID = imdbID, Title = Title, Runtime = Runtime };
        }
    }
}
