using System;

namespace TvSeries.Interfaces
{
    /// <summary>
    /// Local notifications; each phone platform registers its own in the DependencyService.
    /// </summary>
    public interface INotificationService
    {
        void SetReminderNotification(DateTime time, string episodeId, string title, string message, int id);
    }
}
