/*
 * Holds one collapsible group of contractor employees for a bound list view. It carries a header,
 * a title, an item count, the employees in AllItems and the dashboard model the group belongs to.
 * Expanded drives the arrow icon and, through Stckheight, the height of the stacked list, which is
 * either heightOfList or 0. Changes are raised through INotifyPropertyChanged so a bound view can
 * redraw. The constructor sets heightOfList and Expanded before Stckheight, because the Stckheight
 * setter reads both.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalmeDex
{ 
    public class ApprovedContractorEmployeeGroup : INotifyPropertyChanged
    {
        public ContractorDashboardModel cdmodel { get; set; }
        public string header
        {
            get; set;
        }
        public string Title { get; set; }
        public string TitleWithItemCount
        {
            get
            {
                // Shows only the count in parentheses, e.g. ListitemCount 5 gives "(5)".
                // ListitemCount raises no change event, so a bound label does not refresh when the
                // count changes.
                return string.Format("({0})", ListitemCount);
            }
        }
        public string Color
        {
            get;
            set;
        }

        bool _expanded;
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                // Events are raised only on a real change. StateIcon is announced too because its
                // value is computed from Expanded.
                if (_expanded != value)
                {
                    _expanded = value;
                    OnPropertyChanged("Expanded");
                    OnPropertyChanged("StateIcon");
                }
            }
        }
        double _Stckheight;
        public double Stckheight
        {
            get
            {
                return _Stckheight;
            }
            set
            {
                // The value passed only triggers the update and is then overwritten: an expanded
                // group takes heightOfList and a collapsed one takes 0. Assigning the number
                // Stckheight already holds does nothing, so a later change to Expanded or
                // heightOfList is only picked up when a different number is assigned.
                if (_Stckheight != value)
                {
                    _Stckheight = value;
                    if (Expanded)
                    {
                        _Stckheight = heightOfList;
                    }
                    else
                    {
                        _Stckheight = 0;
                    }
                    OnPropertyChanged("Stckheight");
                    OnPropertyChanged("Expanded");
                }
            }
        }
        bool _isVisibleEmpty;
        public bool isVisibleEmpty
        {
            get
            {
                return _isVisibleEmpty;
            }
            set
            {
                _isVisibleEmpty = value;
                OnPropertyChanged("isVisibleEmpty");
            }
        }
        public string StateIcon => Expanded?"collapsed_blue1.png": "expanded_blue1.png";

        public int ListitemCount
        {
            get;
            set;
        }

        private double _heightOfList;
        public double heightOfList
        {
            get { return _heightOfList; }
            set
            {
                _heightOfList = value;
                OnPropertyChanged("heightOfList");
            }
        }
        public ApprovedContractorEmployeeGroup(ContractorDashboardModel model, string Header, string title, double height, bool expanded = false)
        {
            Title = title;
            heightOfList = height;
            header = Header;
            cdmodel = model;

            // Expanded is assigned first because the Stckheight setter reads it. With height 300
            // and expanded true, Stckheight ends at 300. Otherwise it is 0; a collapsed group
            // assigns 0 over a field that is already 0, so the setter raises nothing.
            Expanded = expanded;
            if (Expanded)
            {
                Stckheight = heightOfList;
            }
            else
            {
                Stckheight = 0;
            }
        }

        public List<ContractorEmployeeModel> AllItems
        {
            get;
            set;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
