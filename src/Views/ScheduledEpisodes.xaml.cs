/*
 * Code-behind that only loads the scheduled episodes page's XAML.
 */
using Xamarin.Forms;

namespace TvSeries.Views
{
	public partial class ScheduledEpisodes : ContentPage
	{
		public ScheduledEpisodes()
		{
			InitializeComponent();
		}
	}
}
