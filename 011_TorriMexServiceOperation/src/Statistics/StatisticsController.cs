/*
 * Plain data holder for an integer, a name and a count, with no logic.
 */
namespace TorriMex.ServiceOperation.Statistics
{
    public class StatisticsController
    {
        public int di { get; set; }
        public string name { get; set; }
        public int Count { get; set; }
    }
}
