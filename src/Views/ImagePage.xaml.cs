/*
 * Code-behind that only loads the page's XAML markup.
 */
using Xamarin.Forms;

namespace TvSeries.Views
{
	public partial class ImagePage : ContentPage
	{
		public ImagePage()
		{
			InitializeComponent();
		}
	}
}
