/*
 * Models a worker with an id, name and display color, plus an observable list of work sessions
 * from which a total of worked hours is derived. The constructor seeds the sessions and only then
 * subscribes to the list, so each later add or remove raises a change for Summary and bound views
 * refresh the total. Setters skip unchanged values and otherwise raise PropertyChanged through one
 * shared helper. TimeWork is a plain holder with no change notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace TreeView_1_worker
{
    public class Employee : INotifyPropertyChanged
    {
        ObservableCollection<TimeWork> _timeWorks;
        Color _color;
        int _id;
        string _name;

        public Employee()
        {
            _timeWorks = new ObservableCollection<TimeWork>();
            TimeWork tw;

            Random r = new Random();
            // Next's upper bound is exclusive, so 3 to 18 sessions are made, dated from tomorrow
            // onward because the offset starts at 1.
            int sessionCount = r.Next(3, 19);
            for (int i = 1; i <= sessionCount; i++)
            {
                tw = new TimeWork();
                tw.DateWork = DateTime.Now.AddDays(i);
                // A time-only string parses to today at that time; only the hours 9 and 17 matter
                // to Summary, so each seeded session counts 8.
                tw.StartWork = DateTime.Parse("9:15");
                tw.EndWork = DateTime.Parse("5 PM");

                _timeWorks.Add(tw);
            }
            _timeWorks.CollectionChanged += _timeWorks_CollectionChanged;
        }

        void _timeWorks_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {           
            OnRaisePropertyChanged("Summary");
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if(_color == value) return;
                _color = value;

                OnRaisePropertyChanged("Color");
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                if(_id == value) return;
                _id = value;

                OnRaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get 
            {
                return _name;
            }
            set
            {
                if(_name == value) return;
                _name = value;

                OnRaisePropertyChanged("Name");
            }
        }

        public int Summary
        {
            get
            {
                // Whole hours only, minutes ignored: 9:15 to 17:15 counts 17 - 9 = 8, so three
                // seeded sessions give 24. Changing a session's times raises nothing, since only
                // the list is observed.
                return _timeWorks.Sum(tw => tw.EndWork.Hour - tw.StartWork.Hour);
            }
        }

        public ObservableCollection<TimeWork> TimeWorks
        {
            get
            {
                return _timeWorks;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnRaisePropertyChanged(string propertyName)
        {
            // Copying to a local means a subscriber removed between the check and the call cannot
            // leave a null delegate to invoke.
            PropertyChangedEventHandler currentEvent = PropertyChanged;
            if (currentEvent != null)
            {
                currentEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    public class TimeWork
    {
        DateTime _dateWork;
        DateTime _startWork;
        DateTime _endWork;

        public DateTime DateWork
        {
            get { return _dateWork; }
            set { _dateWork = value; }
        }

        public DateTime StartWork
        {
            get { return _startWork; }
            set { _startWork = value; }
        }

        public DateTime EndWork
        {
            get { return _endWork; }
            set { _endWork = value; }
        }
    }
}
