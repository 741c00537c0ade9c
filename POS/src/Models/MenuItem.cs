/*
 * A hamburger menu entry that adds a notification count as text and tells bound views when that
 * count changes.
 */
using MahApps.Metro.Controls;
using System.ComponentModel;

namespace POS.Models
{
    public class MenuItem : HamburgerMenuGlyphItem, INotifyPropertyChanged
    {
        private string _notificationCount = "0";
        public string NotificationCount
        {
            get => _notificationCount;
            set
            {
                // Setting the same text again raises no PropertyChanged event, so assigning "0"
                // over the starting "0" gives no notification.
                if (_notificationCount != value)
                {
                    _notificationCount = value;
                    OnPropertyChanged(nameof(NotificationCount));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
