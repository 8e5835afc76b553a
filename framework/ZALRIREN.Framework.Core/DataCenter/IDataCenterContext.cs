/*
 * Entry point for login, global data and the named data sets loaded after login.
 */
namespace ZALRIREN.Framework.DataCenter
{
    /// <summary>
    /// 数据中心：登录、菜单与登录后加载的数据
    /// </summary>
    public interface IDataCenterContext
    {
        CommonService CommonService { get; }

        GlobalData GlobalData { get; }

        void InitCacheTables();

        void InitDictionaryData();

        void InitGlobalData();

        void InitLocalDataTables();

        void InitTopics();
    }
}
