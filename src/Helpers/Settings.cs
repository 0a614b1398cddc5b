/*
 * Persists the app's TV tracking data (followed shows, watched episodes, seasons and episodes
 * queued for scheduling) plus a few integer counters in the cross-platform settings store. Each
 * list lives in a single string setting as a JSON array. The helper methods deserialize the whole
 * array, change it in memory and serialize it back, so every mutation rewrites the entire stored
 * value. Shows and watched episodes are matched by imdbID, seasons by SeasonId together with
 * ShowId, and scheduling entries by imdbID together with ShowImdbID. All scheduling entries share
 * one list and are split into pending and scheduled by their IsScheduled flag.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TvSeries.Models;

namespace TvSeries.Helpers
{
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class Settings
  {
    #region Setting Constants

    /// <summary>
    /// Storage key names; renaming one makes reads look under the new name, so values saved under
    /// the old name are no longer returned.
    /// </summary>
    private const string SettingsKey = "settings_key";
    private const string MyShowsKey = "MyShowsKey";
    private const string WatchedEpisodesKey = "WatchedEpisodesKey";
    private const string SeasonsKey = "SeasonsKey";
    private const string ScheduledEpisodesKey = "ScheduledEpisodesKey";
    private const string LastEpisodesCheckKey = "LastEpisodesCheckKey";
    private const string LastShowCheckKey = "LastShowCheckKey";
    private const string EpisodeIdKey = "EpisodeIdKey";

    /// <summary>
    /// Values returned by the getters when their key has never been written.
    /// </summary>
    private static readonly string SettingsDefault = string.Empty;
    private static readonly string MyShowsDefault = string.Empty;
    private static readonly string WatchedEpisodesDefault = string.Empty;
    private static readonly string  SeasonDefault = string.Empty;
    private static readonly string ScheduledEpisodesDefault = string.Empty;
    private static readonly int LastEpisodesCheckDefault = 0;
    private static readonly int LastShowCheckDefault = 0;
    private static readonly int EpisodeIdDefault = 0;

    #endregion


    /// <summary>
    /// Resolves the platform settings store on every access instead of caching it.
    /// </summary>
    private static ISettings AppSettings
    {
      get
      {
        return CrossSettings.Current;
      }
    }

    #region Setting Properties
    public static string GeneralSettings
    {
      get
      {
        return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SettingsKey, value);
      }
    }

    public static string MyShows
    {
      get
      {
        return AppSettings.GetValueOrDefault(MyShowsKey, MyShowsDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(MyShowsKey, value);
      }
    }
    /// <summary>
    /// Returns an empty list instead of null when deserialization yields null. The list is freshly
    /// deserialized, so editing it changes nothing stored unless it is serialized back into
    /// MyShows.
    /// </summary>
    public static List<ShowModel> GetMyShows()
    {

      List<ShowModel> shows = new List<ShowModel>();
      var myshows = JsonConvert.DeserializeObject<List<ShowModel>>(MyShows);
      if (myshows != null) shows = myshows;


      return shows;
    }
    /// <summary>
    /// A show whose imdbID is already present is ignored, and nothing is written in that case.
    /// </summary>
    public static void AddToMyShows(ShowModel show)
    {
      var shows = JsonConvert.DeserializeObject<List<ShowModel>>(MyShows);
      if (shows == null) shows = new List<ShowModel>();

      if (!shows.Any(t => t.imdbID == show.imdbID))
      {
        shows.Add(show);
        MyShows = JsonConvert.SerializeObject(shows);
      }
      
    }
    /// <summary>
    /// Upsert by imdbID: an existing entry is removed and the new object appended, so a replaced
    /// show moves to the end of the stored list.
    /// </summary>
    internal static void RecordTvShow(ShowModel show)
    {
      var shows = JsonConvert.DeserializeObject<List<ShowModel>>(MyShows);
      if (shows == null) shows = new List<ShowModel>();

      if (shows.Any(t => t.imdbID == show.imdbID))
      {
        var existingShow = shows.FirstOrDefault(t => t.imdbID == show.imdbID);
        shows.Remove(existingShow);
        // Replaces the whole object, so stored fields the new instance lacks are lost.
        shows.Add(show);
        MyShows = JsonConvert.SerializeObject(shows);
      }
      else
      {
        shows.Add(show);
        MyShows = JsonConvert.SerializeObject(shows);
      }

    }
    /// <summary>
    /// Removes only the first entry with this imdbID, and writes back only if one was found.
    /// </summary>
    public static void RemoveFromMyShows(string showId)
    {
      var shows = JsonConvert.DeserializeObject<List<ShowModel>>(MyShows);
      if(shows != null)
      {
        var show = shows.FirstOrDefault(t => t.imdbID == showId);
        if(show != null)
        {
          shows.Remove(show);
          MyShows = JsonConvert.SerializeObject(shows);
        }
      }
    }
    /// <summary>
    /// False when nothing is stored or no entry matches the id.
    /// </summary>
    public static bool IsFavouriteShow(string showId)
    {
      bool result = false;
      var shows = JsonConvert.DeserializeObject<List<ShowModel>>(MyShows);
      if(shows != null)
      {
        if (shows.Any(t => t.imdbID == showId))
          result = true;
      }

      return result;
    }

    public static string WatchedEpisodes
    {
      get
      {
        return AppSettings.GetValueOrDefault(WatchedEpisodesKey, WatchedEpisodesDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(WatchedEpisodesKey, value);
      }
    }
    /// <summary>
    /// Same read pattern as GetMyShows: never null, and changes to the result are not persisted.
    /// </summary>
    public static List<EpisodeModel> GetWatchedEpisodes()
    {
      List<EpisodeModel> episodes = new List<EpisodeModel>();

      var watched = JsonConvert.DeserializeObject<List<EpisodeModel>>(WatchedEpisodes);
      if(watched != null)
      {
        episodes = watched;
      }

      return episodes;
    }
    /// <summary>
    /// Duplicate imdbIDs are skipped without rewriting the setting.
    /// </summary>
    public static void AddWatchedEpisode(EpisodeModel episode)
    {
      var watched = JsonConvert.DeserializeObject<List<EpisodeModel>>(WatchedEpisodes);
      if (watched == null) watched = new List<EpisodeModel>();

      if(!watched.Any(t => t.imdbID == episode.imdbID))
      {
        watched.Add(episode);
        WatchedEpisodes = JsonConvert.SerializeObject(watched);
      }
    }
    /// <summary>
    /// No-op when the list is empty or the id is absent.
    /// </summary>
    public static void RemoveWatchedEpisode(string episodeId)
    {
      var watched = JsonConvert.DeserializeObject<List<EpisodeModel>>(WatchedEpisodes);
      if(watched != null)
      {
        var episode = watched.FirstOrDefault(t => t.imdbID == episodeId);
        if(episode != null)
        {
          watched.Remove(episode);
          WatchedEpisodes = JsonConvert.SerializeObject(watched);
        }
      }
    }

    public static string Seasons
    {
      get
      {
        return AppSettings.GetValueOrDefault(SeasonsKey, SeasonDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SeasonsKey, value);
      }
    }
    /// <summary>
    /// Returns every stored season across all shows; callers filter by ShowId themselves.
    /// </summary>
    public static List<SeasonModel> GetSeasons()
    {
      List<SeasonModel> seasons = new List<SeasonModel>();

      var loaded = JsonConvert.DeserializeObject<List<SeasonModel>>(Seasons);
      if(loaded != null)
      {
        seasons = loaded;
      }

      return seasons;
    }

    /// <summary>
    /// Upsert keyed on the pair (SeasonId, ShowId), so the same SeasonId under two shows is kept as
    /// two entries; a replaced season moves to the end of the list.
    /// </summary>
    public static void AddSeason(SeasonModel season)
    {
      var seasons = JsonConvert.DeserializeObject<List<SeasonModel>>(Seasons);
      if (seasons == null) seasons = new List<SeasonModel>();

      if (!seasons.Any(t => t.SeasonId == season.SeasonId && t.ShowId == season.ShowId))
      {
        seasons.Add(season);
        Seasons = JsonConvert.SerializeObject(seasons);
      }
      else
      {
        var existingseason = seasons.FirstOrDefault(t => t.SeasonId == season.SeasonId && t.ShowId == season.ShowId);
        seasons.Remove(existingseason);
        seasons.Add(season);
        Seasons = JsonConvert.SerializeObject(seasons);
      }
        
    }

    public static string EpisodesForScheduling
    {
      get
      {
        return AppSettings.GetValueOrDefault(ScheduledEpisodesKey, ScheduledEpisodesDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(ScheduledEpisodesKey, value);
      }
    }
    /// <summary>
    /// Returns only entries still waiting, i.e. IsScheduled false, from the shared scheduling list.
    /// </summary>
    public static List<ScheduledEpisodeModel> GetEpisodesForScheduling()
    {
      List<ScheduledEpisodeModel> scheduledEpisodes = new List<ScheduledEpisodeModel>();

      var episodes = JsonConvert.DeserializeObject<List<ScheduledEpisodeModel>>(EpisodesForScheduling);
      if (episodes != null)
      {
        scheduledEpisodes = episodes.Where(t => !t.IsScheduled).ToList();
      }

      return scheduledEpisodes;
    }
    /// <summary>
    /// Counterpart of GetEpisodesForScheduling over the same stored list, keeping entries with
    /// IsScheduled true.
    /// </summary>
    public static List<ScheduledEpisodeModel> GetScheduledEpisodes()
    {
      List<ScheduledEpisodeModel> scheduledEpisodes = new List<ScheduledEpisodeModel>();

      var episodes = JsonConvert.DeserializeObject<List<ScheduledEpisodeModel>>(EpisodesForScheduling);
      if (episodes != null)
      {
        scheduledEpisodes = episodes.Where(t => t.IsScheduled).ToList();
      }

      return scheduledEpisodes;
    }
    /// <summary>
    /// Replaces an entry matched by (imdbID, ShowImdbID) and moves it to the end. Episodes not
    /// already stored are ignored rather than added.
    /// </summary>
    internal static void UpdateScheduledEpisode(ScheduledEpisodeModel episode)
    {
      var episodes = JsonConvert.DeserializeObject<List<ScheduledEpisodeModel>>(EpisodesForScheduling);
      if (episodes != null)
      {
        var existingEpisode = episodes.FirstOrDefault(t => t.imdbID == episode.imdbID && t.ShowImdbID == episode.ShowImdbID);
        if(existingEpisode != null)
        {
          episodes.Remove(existingEpisode);
          episodes.Add(episode);
          EpisodesForScheduling = JsonConvert.SerializeObject(episodes);
        }
      }
    }
    /// <summary>
    /// Adds each incoming episode whose (imdbID, ShowImdbID) pair is not yet present. Because the
    /// list grows inside the loop, a pair repeated within newEpisodes is also added only once. The
    /// setting is rewritten even when nothing was added.
    /// </summary>
    public static void RecordEpisodesForScheduling(List<ScheduledEpisodeModel> newEpisodes)
    {
      var scheduledEpisodes = JsonConvert.DeserializeObject<List<ScheduledEpisodeModel>>(EpisodesForScheduling);
      if (scheduledEpisodes == null) scheduledEpisodes = new List<ScheduledEpisodeModel>();

      foreach(var episode in newEpisodes)
      {
        if (!scheduledEpisodes.Any(t => t.imdbID == episode.imdbID && t.ShowImdbID == episode.ShowImdbID))
          scheduledEpisodes.Add(episode);
      }

      // Always serializes, so existing entries, including their IsScheduled flags, are written
      // back unchanged.
      EpisodesForScheduling = JsonConvert.SerializeObject(scheduledEpisodes);
    }
    /// <summary>
    /// Sets IsScheduled on the caller's own object before storing it, so the caller's instance is
    /// also changed. Nothing happens if no matching entry exists.
    /// </summary>
    public static void MarkAsScheduled(ScheduledEpisodeModel episode)
    {
      var scheduledEpisodes = JsonConvert.DeserializeObject<List<ScheduledEpisodeModel>>(EpisodesForScheduling);
      if(scheduledEpisodes != null)
      {
        var existingEpisode = scheduledEpisodes.FirstOrDefault(t => t.imdbID == episode.imdbID && t.ShowImdbID == episode.ShowImdbID);
        if(existingEpisode != null)
        {
          episode.IsScheduled = true;
          scheduledEpisodes.Remove(existingEpisode);
          scheduledEpisodes.Add(episode);
          EpisodesForScheduling = JsonConvert.SerializeObject(scheduledEpisodes);
        }
      }
    }
    
    /// <summary>
    /// Plain integer persisted as is; this class assigns it no unit or meaning.
    /// </summary>
    public static int LastEpisodesCheck
    {
      get
      {
        return AppSettings.GetValueOrDefault(LastEpisodesCheckKey, LastEpisodesCheckDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(LastEpisodesCheckKey, value);
      }
    }

    public static int LastShowCheck
    {
      get
      {
        return AppSettings.GetValueOrDefault(LastShowCheckKey, LastShowCheckDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(LastShowCheckKey, value);
      }
    }

    /// <summary>
    /// Backing counter for GetNextEpisodeId, kept private so ids are handed out only through that
    /// method.
    /// </summary>
    private static int NextEpisodeId
    {
      get
      {
        return AppSettings.GetValueOrDefault(EpisodeIdKey, EpisodeIdDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(EpisodeIdKey, value);
      }
    }
    /// <summary>
    /// Increments the stored counter and reads it back, so the first call returns 1 (default 0,
    /// then 1) and the next returns 2. The value persists across launches because it lives in the
    /// settings store.
    /// </summary>
    public static int GetNextEpisodeId()
    {
      NextEpisodeId++;
      return NextEpisodeId;
    }
    #endregion
  }
}
