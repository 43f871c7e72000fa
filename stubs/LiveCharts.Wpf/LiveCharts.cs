// Stands in for LiveCharts core (namespace LiveCharts): the series and values collections and the
// point passed to label functions. Plain collections; the charts read them when they draw.
using System.Collections.Generic;
using LiveCharts.Wpf;

namespace LiveCharts
{
    public class SeriesCollection : List<Series>
    {
    }

    public class ChartValues<T> : List<T>
    {
    }

    public class ChartPoint
    {
        internal ChartPoint(double participation)
        {
            Participation = participation;
        }

        public double Participation { get; }
    }
}
