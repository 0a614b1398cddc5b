/*
 * Shows a single image whose URL arrives as the ImageUrl navigation parameter, and opens the stats
 * page after repeated taps.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace TvSeries.ViewModels
{
	public class ImagePageViewModel : BindableBase, INavigationAware
	{
		private INavigationService _navigationService;
		
		/// <summary>
		/// Counts taps on this view-model instance since the stats page was last opened.
		/// </summary>
		int NumberOfTaps = 0;

		private string _urlAddress;
		public string UrlAddress
		{
			get { return _urlAddress; }
			set { SetProperty(ref _urlAddress, value); }
		}

		public DelegateCommand OpenStatsCommand { get; set; }

		public ImagePageViewModel(INavigationService navigationService)
		{
			_navigationService = navigationService;

			OpenStatsCommand = new DelegateCommand(OpenStatsPageMethod);
		}

		private void OpenStatsPageMethod()
		{
			NumberOfTaps += 1;
			// Taps one to four only count; the fifth resets the counter to zero and navigates, so
			// the tenth navigates again.
			if(NumberOfTaps == 5)
			{
				NumberOfTaps = 0;
				_navigationService.NavigateAsync(new Uri("StatsPage", UriKind.Relative));				
			}
		}

		#region INavigationAware implementation

		public void OnNavigatedFrom(NavigationParameters parameters)
		{
		}

		public void OnNavigatedTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("ImageUrl"))
			{
				UrlAddress = (string)parameters["ImageUrl"];
			}
		}

		public void OnNavigatingTo(NavigationParameters parameters)
		{
		}

		#endregion
	}
}
