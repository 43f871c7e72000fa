/*
 * Base class for statistics sets that load themselves. load() runs loadAll on the first call;
 * after that it runs loadAll again only when cacheForaWhile is true.
 */
namespace TorriMex.ServiceOperation.Statistics
{
    public abstract class StatisticsCollectionBase
    {
        /// <summary>
        /// 是否已经初始化
        /// </summary>
        private bool init = false;

        public StatisticsCollectionBase()
        {
        }

        public void load(bool cacheForaWhile = false)
        {
            if (!init)
            {
                loadAll();
                init = true;
            }
            else if (cacheForaWhile)
            {
                loadAll();
            }
        }
        protected abstract void loadAll();
    }
}
