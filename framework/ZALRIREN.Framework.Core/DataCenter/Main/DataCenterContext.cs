/*
 * Loads each named data set from the backend's /api/data/{name} path and keeps it in a dictionary
 * in memory. Each Init method fetches one set synchronously through the shared connector.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZALRIREN.Framework.Core;

namespace ZALRIREN.Framework.DataCenter.Main
{
    /// <summary>
    /// 数据中心：各数据集从后台 /api/data/{name} 加载后留在内存
    /// </summary>
    public class DataCenterContext : IDataCenterContext
    {
        private readonly SystemConnector _connector;
        /// <summary>
        /// Keyed by data set name such as "dictionary"; repeated loads overwrite the stored value.
        /// </summary>
        private readonly Dictionary<string, JToken> _dataSets = new Dictionary<string, JToken>();

        public DataCenterContext(ICoreContext core)
        {
            _connector = core.SystemConnector;
            // Shares the same connector, so login and data calls carry the same token.
            CommonService = new CommonService(_connector);
        }

        public CommonService CommonService { get; }

        public GlobalData GlobalData { get; } = new GlobalData();

        public void InitCacheTables()
        {
            Load("cache_tables");
        }

        public void InitDictionaryData()
        {
            Load("dictionary");
        }

        public void InitGlobalData()
        {
            Load("global_data");
        }

        public void InitLocalDataTables()
        {
            Load("local_tables");
        }

        public void InitTopics()
        {
            Load("topics");
        }

        private void Load(string name)
        {
            // Stores only the result part of the response; connection errors from Get propagate to
            // the caller.
            _dataSets[name] = _connector.Get<JToken>("/api/data/" + name).result;
        }
    }
}
