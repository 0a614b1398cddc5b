/*
 * Turns a tap on a list row into a bindable command: the ItemTapped handler set in the constructor
 * hands the tapped item to ItemClickCommand, and runs it only when a command is bound and its
 * CanExecute accepts that item.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TvSeries.Controls
{
    /// <summary>
    /// A ListView that runs ItemClickCommand when an item is tapped.
    /// </summary>
    public class CustomList : ListView
    {
        public static readonly BindableProperty ItemClickCommandProperty =
            BindableProperty.Create(nameof(ItemClickCommand), typeof(ICommand), typeof(CustomList));

        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        public CustomList()
        {
            ItemTapped += (sender, e) =>
            {
                if (ItemClickCommand != null && ItemClickCommand.CanExecute(e.Item))
                    ItemClickCommand.Execute(e.Item);
            };
        }
    }
}
