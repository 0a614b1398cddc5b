using Xamarin.Forms;

namespace TvSeries.Controls
{
    /// <summary>
    /// The search bar's Entry; the phone platforms draw it without their own border.
    /// </summary>
    public class CustomEntry : Entry
    {
    }
}
