/*
 * Shows event counts by severity (general, important and emergency) for the chosen period. Each
 * load hook reads rows from StatisticsManagement, splits them into three value lists plus axis
 * labels, and passes them to refresh. refresh builds three column series, sums each list into the
 * counters and a three-slice pie, and clears ShowWaitting. Because AutoShowWaitting stays true,
 * the hooks are reached through the base class's doLoad path, and each hook sets Info to the
 * period's range.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using TorriMex.ServiceOperation.Statistics;
using TorriMex.Common;

namespace TorriMex.Module.Charts.ViewModels
{
    public class EventFrequencyViewModel : ChartsBaseViewModel
    {
        #region Construction
        public EventFrequencyViewModel():base("事件统计")
        {
            this.Formatter = value => value.ToString();
            // Each slice label shows its Participation as a percentage; e.g. 3 of 12 events shows
            // about 25%.
            PointLabel = chartPoint => string.Format("{0:P}", chartPoint.Participation);
        }
        #endregion

        #region ControllerProperties
        public Func<ChartPoint, string> PointLabel { get; set; }
        private int generalCount;
        private int importantCount;
        private int emergencyCount;
        /// <summary>
        /// Computed from the three counters and has no setter, so refresh raises its change after
        /// assigning them; e.g. 4 + 2 + 1 gives 7.
        /// </summary>
        public int Total
        {
            get
            {
                return generalCount + importantCount + emergencyCount;
            }
        }

        public int GeneralCount
        {
            get { return generalCount; }
            set
            {
                generalCount = value;
                RaisePropertyChanged("GeneralCount");
            }
        }

        public int ImportantCount
        {
            get { return importantCount; }
            set
            {
                importantCount = value;
                RaisePropertyChanged("ImportantCount");
            }
        }

        public int EmergencyCount
        {
            get { return emergencyCount; }
            set
            {
                emergencyCount = value;
                RaisePropertyChanged("EmergencyCount");
            }
        }

        private void refresh(ChartValues<double> generalValue, ChartValues<double> importantValue, ChartValues<double> emergencyValue)
        {
            // One column series per severity, each holding one value per entry in _labels, which
            // the load hooks fill before calling here.
            _seriesCollection = new SeriesCollection {
                new ColumnSeries { Title = "一般事件", Values = generalValue, DataLabels = true },
                new ColumnSeries { Title = "重要事件", Values = importantValue , DataLabels = true},
                new ColumnSeries { Title = "紧急事件", Values = emergencyValue , DataLabels = true},
            };
            RaisePropertyChanged("SeriesCollection");
            // Labels is notified here because the hooks write _labels directly, bypassing the
            // setter.
            RaisePropertyChanged("Labels");

            // Replaced again below; the braces that follow only scope the totals.
            _pieseriesCollection = new SeriesCollection();
            {
                double generalTotal = 0.0;
                double importantTotal = 0.0;
                double emergencyTotal = 0.0;

                foreach (var value in generalValue)
                {
                    generalTotal += value;
                }

                foreach (var value in importantValue)
                {
                    importantTotal += value;
                }

                foreach (var value in emergencyValue)
                {
                    emergencyTotal += value;
                }

                // The sums are truncated to int for the counters, while the pie keeps the double
                // totals; e.g. values 2, 0 and 3 give GeneralCount 5.
                GeneralCount = (int)generalTotal;
                ImportantCount = (int)importantTotal;
                EmergencyCount = (int)emergencyTotal;
                RaisePropertyChanged("Total");
                var generalChart = new ChartValues<double> { generalTotal };
                var importantChart = new ChartValues<double> { importantTotal };
                var emergencyChart = new ChartValues<double> { emergencyTotal };

                // Three slices, one per severity total, so each slice's Participation is that
                // severity's share of Total.
                _pieseriesCollection = new SeriesCollection
                {
                   new PieSeries
                   {
                       Title = "一般事件",
                       LabelPoint= PointLabel,
                       Values = generalChart,
                       DataLabels = true,
                   },
                   new PieSeries
                   {
                       Title = "重要事件",
                       LabelPoint= PointLabel,
                       Values = importantChart,
                       DataLabels = true,
                   },
                   new PieSeries
                   {
                       Title = "紧急事件",
                       LabelPoint= PointLabel,
                       Values = emergencyChart,
                       DataLabels = true,
                   }
                };

                RaisePropertyChanged("PieSeriesCollection");
            }

            // Clears the indicator raised by the hook and by the base doLoad path.
            this.ShowWaitting = false;
        }

        protected override void loadWeekly()
        {
            // Raises the indicator even when the hook is reached without the base doLoad path.
            ShowWaitting = true;

            // 查询近一周的报警数量
            List<StatisticsEventCollection> dataSource = TorriMex.ServiceOperation.Statistics.StatisticsManagement.Instance.getWeeklyEvent();
            
            ChartValues<double> generalValue = new ChartValues<double>();
            ChartValues<double> importantValue = new ChartValues<double>();
            ChartValues<double> emergencyValue = new ChartValues<double>();
            // The weekly view takes the first seven rows of getWeeklyEvent, labelling each with
            // its row's short date.
            this._labels = new string[7];
            for (int i = 0; i < 7; i++)
            {
                generalValue.Add(dataSource[i].GeneralEventCount);
                importantValue.Add(dataSource[i].ImportEventCount);
                emergencyValue.Add(dataSource[i].EmergencyEventCount);
                this._labels[i] = dataSource[i].date.ToShortDateString();
            }

            this.refresh(generalValue, importantValue, emergencyValue);
            // Info runs from the first row's date to the last row's date, joined by a hyphen.
            this.Info = string.Format("{0}-{1}", dataSource[0].date.ToShortDateString(), dataSource[dataSource.Count - 1].date.ToShortDateString());
        }

        protected override void loadMonth()
        {
            ShowWaitting = true;

            List<StatisticsEvent> dataSource = TorriMex.ServiceOperation.Statistics.StatisticsManagement.Instance.getMonthEvent();

            ChartValues<double> generalValue = new ChartValues<double>();
            ChartValues<double> importantValue = new ChartValues<double>();
            ChartValues<double> emergencyValue = new ChartValues<double>();
            // Unlike the weekly hook, the month and season hooks size the arrays to the returned
            // row count and label each row with its own dateTime text.
            this._labels = new string[dataSource.Count];
            for (int i = 0; i < dataSource.Count; i++)
            {
                generalValue.Add(dataSource[i].GeneralEventCount);
                importantValue.Add(dataSource[i].ImportantEventCount);
                emergencyValue.Add(dataSource[i].EmergencyEventCount);
                this._labels[i] = dataSource[i].dateTime;
            }

            this.refresh(generalValue, importantValue, emergencyValue); 
            // The range runs from the first row's startTime to the last row's endTime.
            this.Info = string.Format("{0}-{1}", dataSource[0].startTime, dataSource[dataSource.Count - 1].endTime);
        }

        protected override void loadSeason()
        {
            ShowWaitting = true;

            // Same flow as loadMonth, with rows taken from getSeasonEvent.
            List<StatisticsEvent> dataSource = TorriMex.ServiceOperation.Statistics.StatisticsManagement.Instance.getSeasonEvent();

            ChartValues<double> generalValue = new ChartValues<double>();
            ChartValues<double> importantValue = new ChartValues<double>();
            ChartValues<double> emergencyValue = new ChartValues<double>();
            this._labels = new string[dataSource.Count];
            for (int i = 0; i < dataSource.Count; i++)
            {
                generalValue.Add(dataSource[i].GeneralEventCount);
                importantValue.Add(dataSource[i].ImportantEventCount);
                emergencyValue.Add(dataSource[i].EmergencyEventCount);
                this._labels[i] = dataSource[i].dateTime;
            }

            this.refresh(generalValue, importantValue, emergencyValue);
            this.Info = string.Format("{0}-{1}", dataSource[0].startTime, dataSource[dataSource.Count-1].endTime);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Public field backing Labels; the hooks assign it directly, and refresh raises the Labels
        /// change.
        /// </summary>
        public string[] _labels;
        public string[] Labels
        {
            get { return _labels; }
            set
            {
                _labels = value;
                RaisePropertyChanged("Labels");
            }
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

        /// <summary>
        /// Set in the constructor to a plain ToString of the value; e.g. 5 gives "5".
        /// </summary>
        public Func<double, string> Formatter { get; set; }
        #endregion
    }
}
