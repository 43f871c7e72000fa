/*
 * Base for the chart view models. The three boolean period properties, Weekly, Month and Season,
 * each run the matching load hook when set to true, and the initial load runs the weekly hook.
 * Subclasses override loadWeekly, loadMonth and loadSeason to fill SeriesCollection. They also
 * override AutoShowWaitting to choose how a hook runs: either the wait indicator is raised and the
 * hook is queued through InvokeOnUIDispatcher, or the hook is called directly.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.Statistics;
using LiveCharts;
using System;

namespace TorriMex.Module.Charts.ViewModels
{
    public abstract class ChartsBaseViewModel : ChildWindowViewModelBase
    {
        #region Construction
        public ChartsBaseViewModel(string name):base(name)
        {
            // Only the field is set, so no load runs here; Weekly reads true from the start,
            // matching the weekly load that doLoading performs.
            _weekly = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// When true, period changes and the initial load go through the doLoad methods, which
        /// raise ShowWaitting before dispatching; when false, the hook runs inline on the caller's
        /// thread and must handle ShowWaitting itself.
        /// </summary>
        protected virtual bool AutoShowWaitting
        {
            get
            {
                return true;
            }
        }

        private bool _weekly;
        public bool Weekly
        {
            get { return _weekly; }
            set
            {
                _weekly = value;

                // Setting false only stores the value and notifies; only the change to true loads
                // data.
                if (value)
                {
                    if (this.AutoShowWaitting)
                    {
                        this.doLoadWeekly();
                    }
                    else
                    {
                        this.loadWeekly();
                    }
                }

                RaisePropertyChanged("Weekly");
            }
        }

        private bool _month;
        public bool Month
        {
            get { return _month; }
            set
            {
                _month = value;

                if (value)
                {
                    if (this.AutoShowWaitting)
                    {
                        this.doLoadMonth();
                    }
                    else
                    {
                        this.loadMonth();
                    }
                }
                RaisePropertyChanged("Month");
            }
        }

        private bool _season;
        public bool Season
        {
            get { return _season; }
            set
            {
                _season = value;

                if (value)
                {
                    if (this.AutoShowWaitting)
                    {
                        this.doLoadSeason();
                    }
                    else
                    {
                        this.loadSeason();
                    }
                }
                RaisePropertyChanged("Season");
            }
        }

        private void doLoadWeekly()
        {
            ShowWaitting = true;

            // ShowWaitting is raised before the hook is queued so the indicator is already showing
            // while the load runs; the doLoad methods never clear it, which is left to the
            // overridden hook.
            this.InvokeOnUIDispatcher(new Action(loadWeekly));
        }

        protected virtual void loadWeekly()
        {
        }

        private void doLoadMonth()
        {
            ShowWaitting = true;

            this.InvokeOnUIDispatcher(new Action(loadMonth));
        }

        protected virtual void loadMonth()
        {
        }

        private void doLoadSeason()
        {
            ShowWaitting = true;

            this.InvokeOnUIDispatcher(new Action(loadSeason));
        }

        protected virtual void loadSeason()
        {

        }


        protected override bool CanChangeWindowState
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initial load: loads the weekly period, making the same AutoShowWaitting choice as the
        /// period setters.
        /// </summary>
        protected override void doLoading()
        {
            // 先显示等待动画，在等待的过程中加载统计
            if (this.AutoShowWaitting)
            {
                this.doLoadWeekly();
            }
            else
            {
                // 不自动等待
                this.loadWeekly();
            }
        }

        protected SeriesCollection _seriesCollection;
        public SeriesCollection SeriesCollection
        {
            get { return _seriesCollection; }
            set
            {
                _seriesCollection = value;
                RaisePropertyChanged("SeriesCollection");
            }
        }

        private bool _showWaitting;
        public bool ShowWaitting
        {
            get { return _showWaitting; }
            set
            {
                _showWaitting = value;
                RaisePropertyChanged("ShowWaitting");
            }
        }
        #endregion
    }

}
