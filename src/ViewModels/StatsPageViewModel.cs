/*
 * Sums the runtimes of the watched episodes stored in Settings once, when the view model is built,
 * and offers a command that opens the scheduled episodes page.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using TvSeries.Helpers;

namespace TvSeries.ViewModels
{
	/// <summary>
	/// The time spent on the watched episodes, summed from their runtimes such as "45 min".
	/// </summary>
	public class StatsPageViewModel : BindableBase
	{
		private INavigationService _navigationService;

		private string _totalTime;
		public string TotalTime
		{
			get { return _totalTime; }
			set { SetProperty(ref _totalTime, value); }
		}

		public DelegateCommand OpenScheduledEpisodesCommand { get; set; }

		public StatsPageViewModel(INavigationService navigationService)
		{
			_navigationService = navigationService;
			OpenScheduledEpisodesCommand = new DelegateCommand(OpenScheduledEpisodesMethod);

			int minutes = 0;
			foreach (var episode in Settings.GetWatchedEpisodes())
			{
				int runtime;
				// Only the first space-separated word counts: "45 min" adds 45, while "N/A", an
				// empty or a null runtime adds nothing.
				if (int.TryParse((episode.Runtime ?? string.Empty).Split(' ')[0], out runtime))
					minutes += runtime;
			}
			// For example 125 minutes shows as "Total time: 2 h 5 min".
			TotalTime = $"Total time: {minutes / 60} h {minutes % 60} min";
		}

		private void OpenScheduledEpisodesMethod()
		{
			_navigationService.NavigateAsync(new Uri("ScheduledEpisodes", UriKind.Relative));
		}
	}
}
