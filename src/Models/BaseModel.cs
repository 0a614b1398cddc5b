/*
 * Base for bindable models: a property setter calls NotifyPropertyChanged, and the calling
 * member's name becomes the reported property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TvSeries.Models
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string info = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
