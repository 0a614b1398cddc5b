/*
 * Lists the scheduled episodes stored in Settings, loaded once when the view model is created, so
 * later changes appear only in a new instance.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using TvSeries.Helpers;
using TvSeries.Models;

namespace TvSeries.ViewModels
{
	public class ScheduledEpisodesViewModel : BindableBase
	{
		private ObservableCollection<ScheduledEpisodeModel> _results;
		public ObservableCollection<ScheduledEpisodeModel> Results
		{
			get { return _results; }
			set { SetProperty(ref _results, value); }
		}

		public ScheduledEpisodesViewModel()
		{
			LoadData();
		}

		private void LoadData()
		{
			var list = Settings.GetScheduledEpisodes();
			Results = new ObservableCollection<ScheduledEpisodeModel>(list);
		}
	}
}
