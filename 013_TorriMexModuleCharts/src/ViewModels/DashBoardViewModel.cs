/*
 * Builds the cabin usage dashboard. It reads cabin statistics once at load, then fetches the top
 * five controllers, by use count or by time bucket, for a 7-, 30- or 90-day period. The fetch runs
 * on a thread-pool thread, and the list is passed to the UI dispatcher. There,
 * controllerEventFrequency fills a column series, a per-controller pie series and the labels, then
 * clears ShowWaitting. Count and Timebucket choose the metric through the shared showCount flag.
 */
using TorriMex.ServiceOperation.Statistics;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Threading;

namespace TorriMex.Module.Charts.ViewModels
{
    public class DashBoardViewModel : ChartsBaseViewModel
    {
        public DashBoardViewModel():base("防护舱统计")
        {
            this.Formatter = value => value.ToString();
            // Pie labels show each slice's share of the whole as a percentage; e.g. a
            // Participation of 0.25 formats as about 25% under the current culture.
            PointLabel = chartPoint => string.Format("{0:P}", chartPoint.Participation);
        }

        #region Properties
        public Func<double, string> Formatter { get; set; }
        public Func<ChartPoint, string> PointLabel { get; set; }
        private string[] _labels;
        public string[] Labels
        {
            get { return _labels; }
            set
            {
                _labels = value;
                RaisePropertyChanged("Labels");
            }
        }
        #endregion

        private delegate void deleShowInfo(List<StatisticsController> controllerList);

        /// <summary>
        /// Replaces the base weekly load: showCount is synced from Count first, and refresh with no
        /// day count picks the period from Month and Season.
        /// </summary>
        protected override void doLoading()
        {
            this.Cabin = StatisticsManagement.Instance.getCabinStatistics();
            RaisePropertyChanged("Cabin");
            this.showCount = this._count;
            this.refresh();
        }

        private void controllerEventFrequency(List<StatisticsController> controllerList)
        {
            // Writes the backing fields rather than the setters, then raises all three
            // notifications together once the collections are complete.
            _labels = new string[controllerList.Count];
            ChartValues<double> valueList = new ChartValues<double>();
            _pieseriesCollection = new SeriesCollection();
            for (int i = 0; i < controllerList.Count; i++)
            {
                valueList.Add(controllerList[i].Count);
                _labels[i] = controllerList[i].name;
                // Each controller gets its own single-value pie series, so every slice carries its
                // own title and share.
                ChartValues<double> valuePie = new ChartValues<double> { controllerList[i].Count };

                // 饼状图显示
                _pieseriesCollection.Add(
                         new PieSeries
                         {
                             Title = controllerList[i].name,
                             LabelPoint = PointLabel,
                             Values = valuePie,
                             DataLabels = true,
                         });
            }

            _seriesCollection = new SeriesCollection {
                new ColumnSeries { Title = "使用次数", Values = valueList, DataLabels = true },
            };

            RaisePropertyChanged("SeriesCollection");
            RaisePropertyChanged("Labels");
            RaisePropertyChanged("PieSeriesCollection");

            // Clears the indicator that refresh raised; this runs on the dispatcher after the
            // worker has finished.
            this.ShowWaitting = false;
        }

        protected override void loadWeekly()
        {
            this.refresh(7);
        }

        protected override void loadMonth()
        {
            this.refresh(30);
        }

        protected override void loadSeason()
        {
            this.refresh(90);
        }

        private int _totalUsing;
        public int TotalUsing
        {
            get { return _totalUsing; }
            set
            {
                _totalUsing = value;
                RaisePropertyChanged("TotalUsing");
            }
        }

        /// <summary>
        /// A count of 0 means use the current period: 30 if Month is true, else 90 if Season, else
        /// 7. Month is checked first, so if both are true the month period wins.
        /// </summary>
        private void refresh(int count = 0)
        {
            this.ShowWaitting = true;
            if (count == 0)
            {
                if (this.Month)
                {
                    count = 30;
                }
                else if (this.Season)
                {
                    count = 90;
                }
                else
                {
                    count = 7;
                }
            }
            
            ThreadPool.QueueUserWorkItem(doRefresh, count);
        }

        private void doRefresh(object obj)
        {
            int count = (int)obj;
            List<StatisticsController> controllerList = null;
            // showCount picks frequency versus duration; both ask for the top 5 and write the
            // total into _totalUsing as an out argument.
            if (showCount)
            {
                controllerList = TorriMex.ServiceOperation.Statistics.StatisticsManagement.Instance.getUsingFrequencyList(count, out _totalUsing, 5);
            }
            else
            {
                controllerList = TorriMex.ServiceOperation.Statistics.StatisticsManagement.Instance.getUsingTimebucketList(count, out _totalUsing, 5);
            }

            // Raised from the worker thread because the out write bypasses the TotalUsing
            // setter.
            RaisePropertyChanged("TotalUsing");

            // Hands the list to controllerEventFrequency on the UI dispatcher, because that method
            // creates chart series and raises binding notifications.
            this.InvokeOnUIDispatcher(new deleShowInfo(controllerEventFrequency), new object[] { controllerList });
        }

        #region ////////////////////////////////////////////////饼状图显示防护舱统计
        private SeriesCollection _pieseriesCollection;
        public SeriesCollection PieSeriesCollection
        {
            get { return _pieseriesCollection; }
            set
            {
                _pieseriesCollection = value;
                RaisePropertyChanged("PieSeriesCollection");
            }
        }
        #endregion

        /// <summary>
        /// False: period changes call the load hooks directly, and refresh itself raises
        /// ShowWaitting and moves the query off the calling thread.
        /// </summary>
        protected override bool AutoShowWaitting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Kept apart from _count: doLoading and the Count and Timebucket setters copy the selected
        /// metric here, and doRefresh reads it on the worker thread.
        /// </summary>
        private bool showCount = true;
        private bool _count = true;
        public bool Count
        {
            get { return _count; }
            set
            {
                _count = value;
                // Only the change to true switches the metric and reloads; clearing Count does
                // nothing more than store and notify.
                if (value)
                {
                    this.showCount = true;
                    this.refresh();
                }
                RaisePropertyChanged("Count");
            }
        }

        private bool _time;
        public bool Timebucket
        {
            get { return _time; }
            set
            {
                _time = value;
                if (value)
                {
                    this.showCount = false;
                    this.refresh();
                }
                RaisePropertyChanged("Timebucket");
            }
        }

        public StatisticsCabin Cabin
        {
            get; private set;
        }

        private string _info;
        public string Info
        {
            get { return _info; }
            set
            {
                _info = value;
                RaisePropertyChanged("Info");
            }
        }
    }
}
