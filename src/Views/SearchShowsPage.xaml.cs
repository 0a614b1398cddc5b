/*
 * Loads this Xamarin.Forms page's XAML layout and hides its navigation bar.
 */
using System;
using TvSeries.Converters;
using Xamarin.Forms;

namespace TvSeries.Views
{
	public partial class SearchShowsPage : ContentPage
	{
		public SearchShowsPage()
		{
			InitializeComponent();

			// The empty title applies to back buttons on pages pushed after this one.
			NavigationPage.SetBackButtonTitle(this, String.Empty);
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
