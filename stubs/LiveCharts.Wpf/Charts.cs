// Stands in for the LiveCharts.Wpf chart controls. Not a chart renderer: each chart lists its values,
// one row per value with a bar whose length shows the value's share (pie) or its size against the
// largest value (columns).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LiveCharts.Wpf.Charts.Base;

namespace LiveCharts.Wpf.Charts.Base
{
    public abstract class Chart : FrameworkElement
    {
        /// <summary>
        /// Only setting a new collection here makes the chart draw again. Adding, removing or
        /// changing series or values does not, unlike LiveCharts.Wpf, whose collections report
        /// their changes and update the chart.
        /// </summary>
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register("Series",
            typeof(SeriesCollection), typeof(Chart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        private static readonly Brush[] palette = { Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.Goldenrod, Brushes.MediumPurple, Brushes.DarkOrange };

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        protected void DrawRow(DrawingContext drawingContext, int row, int seriesIndex, string text, double fraction)
        {
            Brush brush = palette[seriesIndex % palette.Length];
            drawingContext.DrawRectangle(brush, null, new Rect(0, row * 22, Math.Max(0, fraction) * ActualWidth, 20));
            FormattedText formatted = new FormattedText(text ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 13, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            drawingContext.DrawText(formatted, new Point(4, row * 22 + 2));
        }
    }
}

namespace LiveCharts.Wpf
{
    public class PieChart : Chart
    {
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Series == null)
                return;
            List<double> totals = Series.Select(s => Enumerable.Range(0, s.Count).Sum(i => s.Value(i))).ToList();
            double total = totals.Sum();
            for (int i = 0; i < Series.Count; i++)
            {
                ChartPoint point = new ChartPoint(total == 0 ? 0 : totals[i] / total);
                PieSeries pie = Series[i] as PieSeries;
                string text = Series[i].Title;
                if (Series[i].DataLabels)
                    text += ": " + (pie != null && pie.LabelPoint != null ? pie.LabelPoint(point) : totals[i].ToString());
                DrawRow(drawingContext, i, i, text, point.Participation);
            }
        }
    }

    public class CartesianChart : Chart
    {
        public static readonly DependencyProperty AxisXProperty = DependencyProperty.Register("AxisX",
            typeof(AxesCollection), typeof(CartesianChart), new FrameworkPropertyMetadata(null, Redraw));

        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register("AxisY",
            typeof(AxesCollection), typeof(CartesianChart), new FrameworkPropertyMetadata(null, Redraw));

        public CartesianChart()
        {
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public AxesCollection AxisX
        {
            get { return (AxesCollection)GetValue(AxisXProperty); }
            set { SetValue(AxisXProperty, value); }
        }

        public AxesCollection AxisY
        {
            get { return (AxesCollection)GetValue(AxisYProperty); }
            set { SetValue(AxisYProperty, value); }
        }

        /// <summary>
        /// Runs only when AxisX or AxisY is replaced. Changing Labels or LabelFormatter on an axis
        /// already in the collection draws nothing new, whereas LiveCharts.Wpf updates the chart on
        /// such axis changes.
        /// </summary>
        private static void Redraw(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CartesianChart)d).InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Series == null || Series.Count == 0)
                return;
            IList<string> labels = AxisX.Count > 0 ? AxisX[0].Labels : null;
            Func<double, string> format = AxisY.Count > 0 ? AxisY[0].LabelFormatter : null;
            double max = Series.SelectMany(s => Enumerable.Range(0, s.Count).Select(i => Math.Abs(s.Value(i)))).DefaultIfEmpty(0).Max();
            int row = 0;
            for (int i = 0; i < Series.Max(s => s.Count); i++)
            {
                for (int k = 0; k < Series.Count; k++)
                {
                    if (i >= Series[k].Count)
                        continue;
                    double value = Series[k].Value(i);
                    string text = (labels != null && i < labels.Count ? labels[i] : (i + 1).ToString()) + " " + Series[k].Title;
                    if (Series[k].DataLabels)
                        text += ": " + (format != null ? format(value) : value.ToString());
                    DrawRow(drawingContext, row++, k, text, max == 0 ? 0 : value / max);
                }
            }
        }
    }

    public class AxesCollection : FreezableCollection<Axis>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new AxesCollection();
        }
    }

    public class Axis : Freezable
    {
        public static readonly DependencyProperty LabelsProperty = DependencyProperty.Register("Labels",
            typeof(IList<string>), typeof(Axis));

        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register("LabelFormatter",
            typeof(Func<double, string>), typeof(Axis));

        public IList<string> Labels
        {
            get { return (IList<string>)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        public Func<double, string> LabelFormatter
        {
            get { return (Func<double, string>)GetValue(LabelFormatterProperty); }
            set { SetValue(LabelFormatterProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new Axis();
        }
    }
}
