// Stands in for the LiveCharts.Wpf series: title, values and whether values are labelled. Plain
// classes holding what the chart draws.
using System;
using System.Collections;
using System.Globalization;

namespace LiveCharts.Wpf
{
    public abstract class Series
    {
        public string Title { get; set; }

        public IList Values { get; set; }

        public bool DataLabels { get; set; }

        internal double Value(int index)
        {
            return Convert.ToDouble(Values[index], CultureInfo.InvariantCulture);
        }

        internal int Count
        {
            get { return Values == null ? 0 : Values.Count; }
        }
    }

    public class PieSeries : Series
    {
        public Func<ChartPoint, string> LabelPoint { get; set; }
    }

    public class ColumnSeries : Series
    {
    }
}
