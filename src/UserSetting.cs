/*
 * Holds the chosen label font and font size for binding; each setter returns early on an equal
 * value and otherwise raises PropertyChanged.
 */
using System.ComponentModel;

namespace TreeView_1_worker
{
    public class UserSetting : INotifyPropertyChanged
    {
        object _fontLabel;
        double _fontSize;

        public object FontLabel
        {
            get { return _fontLabel; }
            set
            {
                // FontLabel is typed object, so == compares references and a different instance
                // with equal content still raises a change.
                if(_fontLabel == value) return;
                _fontLabel = value;
                OnRaisePropertyChanged("FontLabel");
            }
        }

        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize == value) return;
                _fontSize = value;
                OnRaisePropertyChanged("FontSize");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnRaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler currentEvent = PropertyChanged;
            if (currentEvent != null)
            {
                currentEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
