/*
 * Code-behind for the stats page; it only loads the XAML layout.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace TvSeries.Views
{
	public partial class StatsPage : ContentPage
	{
		public StatsPage()
		{
			InitializeComponent();
		}
	}
}
