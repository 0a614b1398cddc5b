using System;
using System.Collections.Generic;
using TvSeries.Interfaces;
using TvSeries.Models;
using TvSeries.Services;
using Xamarin.Forms;

namespace TvSeries.Helpers
{
    /// <summary>
    /// Sets reminders for the coming episodes of the saved shows and keeps their details fresh, each at
    /// most once a day.
    /// </summary>
    public static class SchedulerHelper
    {
        private static int Today
        {
            get { return (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay); }
        }

        /// <summary>
        /// Records the episodes of each saved show's last season that are released after now, then sets a
        /// reminder for each recorded episode that has none yet.
        /// </summary>
        public static void CheckForNewEpisodes(IShowService showService)
        {
            if (Settings.LastEpisodesCheck == Today) return;

            var newEpisodes = new List<ScheduledEpisodeModel>();
            foreach (var show in Settings.GetMyShows())
            {
                foreach (var episode in showService.GetEpisodes(show.imdbID, show.totalSeasons.ToString()))
                {
                    if (episode.ReleasedDate > DateTime.Now)
                    {
                        newEpisodes.Add(new ScheduledEpisodeModel
                        {
                            imdbID = episode.imdbID,
                            ShowImdbID = show.imdbID,
                            Title = $"{show.Title} {episode.Season}.{episode.Episode}",
                            ReleaseDate = episode.ReleasedDate.Value
                        });
                    }
                }
            }
            Settings.RecordEpisodesForScheduling(newEpisodes);

            foreach (var episode in Settings.GetEpisodesForScheduling())
                ScheduledEpisode(episode);

            Settings.LastEpisodesCheck = Today;
        }

        /// <summary>
        /// Fetches each saved show again and stores what OMDb now gives for it.
        /// </summary>
        public static void UpdateShows(IShowService showService)
        {
            if (Settings.LastShowCheck == Today) return;

            foreach (var show in Settings.GetMyShows())
            {
                var update = showService.GetShowAsync(show.imdbID).Result;
                if (update.imdbID != null)
                    Settings.RecordTvShow(update);
            }

            Settings.LastShowCheck = Today;
        }

        /// <summary>
        /// Sets the reminder at the episode's release and marks it scheduled. Without a notification
        /// service the reminder is skipped; a null episode does nothing.
        /// </summary>
        public static void ScheduledEpisode(ScheduledEpisodeModel episode)
        {
            var notificationService = DependencyService.Get<INotificationService>();
            if (episode == null || notificationService == null) return;

            notificationService.SetReminderNotification(episode.ReleaseDate, episode.imdbID, episode.Title, "New episode", Settings.GetNextEpisodeId());
            Settings.MarkAsScheduled(episode);
        }
    }
}
