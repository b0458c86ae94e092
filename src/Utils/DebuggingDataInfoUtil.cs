/*
 * Builds a flat snapshot of runtime health for diagnostics. GetInfoData creates one list and
 * passes it to each helper in turn, and each helper appends rows read from shared singletons and
 * static caches. Every row carries a category, a label, a text value, a fourth text field and the
 * moment it was created. Counts are turned into strings, and boolean health flags become "OK" or
 * an error marker, so a reader can compare rows without knowing the underlying types. Nothing is
 * cached or changed, and each call reads live state again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OmmBase.RunningEnv;
using OmmBase.Services;
using OmmBase.Services.Business;

namespace OmmBase.Utils
{
    public static class DebuggingDataInfoUtil
    {
        /// <summary>
        /// Row order is fixed by the order of the calls below, so rows are grouped by category.
        /// Each row calls DateTime.Now itself, so timestamps within one snapshot can differ
        /// slightly. The returned list is never null, and every helper adds at least one row.
        /// </summary>
        public static List<DebuggingDataInfo> GetInfoData()
        {
            var result = new List<DebuggingDataInfo>();

            AddLoginAccountInfo(result);

            AddRefDataStatistics(result);

            AddTcpStatistics(result);

            AddMarketDataTcpStatistics(result);

            AddMessageBusStatus(result);

            AddOmmTcpThreadsStatus(result);

            MarketDataCacheStatus(result);

            AddOptionParametersStatus(result);

            AddGreeksStatus(result);

            AddPositionAndPortfolioStatus(result);

            return result;
        }

        private static void AddPositionAndPortfolioStatus(List<DebuggingDataInfo> result)
        {
            // Both rows share the "Positions" category, and their values are plain entry counts of
            // the two caches held by the PositionAndAccountCache singleton.
            result.Add(new DebuggingDataInfo("Positions", "Positions",
                PositionAndAccountCache.Instance.PositionCache.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Positions", "Portfolios",
                PositionAndAccountCache.Instance.PortfolioCache.Count.ToString(), string.Empty, DateTime.Now));
        }

        private static void AddGreeksStatus(List<DebuggingDataInfo> result)
        {
            // Nine entry counts from GreeksVolsCache, in three blocks: a queue, vols and greeks
            // first, then trade and position results, then per-strike results. The row labels are
            // fixed text and are not built from the collection names.
            result.Add(new DebuggingDataInfo("Greeks", "MarketQueueCount",
                GreeksVolsCache.MarketQuoteQs.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Greeks", "MarketVolsCount",
                GreeksVolsCache.MarketVols.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Greeks", "MarketGreeksCount",
                GreeksVolsCache.MarketGreeks.Count.ToString(), string.Empty, DateTime.Now));

            result.Add(new DebuggingDataInfo("Greeks", "TradeVols",
                GreeksVolsCache.TradeVols.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Greeks", "PositionVols",
                GreeksVolsCache.PositionVols.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Greeks", "TradeGreeks",
                GreeksVolsCache.TradeGreeks.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Greeks", "PositionGreek",
                GreeksVolsCache.PositionGreeks.Count.ToString(), string.Empty, DateTime.Now));

            result.Add(new DebuggingDataInfo("Greeks", "StrikeTradeGreeks",
                GreeksVolsCache.StrikeTradeVols.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("Greeks", "StrikePositionGreek",
                GreeksVolsCache.StrikePositionVols.Count.ToString(), string.Empty, DateTime.Now));
        }

        private static void AddOptionParametersStatus(List<DebuggingDataInfo> result)
        {
            result.Add(new DebuggingDataInfo("OptionParams", "LocalOptionParameters",
                OptionParameterUtil.LocalOptionParameters.Count.ToString(), string.Empty, DateTime.Now));

            // SelectMany flattens the elements of every key into one sequence, so this counts the
            // elements across all keys rather than the keys themselves. For example, keys holding
            // 3 and 2 elements give 5 here, while the row above gives 2.
            result.Add(new DebuggingDataInfo("OptionParams", "LocalOptionParametersWithMonth",
                OptionParameterUtil.LocalOptionParameters.SelectMany(c => c.Key).ToList().Count.ToString(),
                string.Empty, DateTime.Now));

            // ToList only copies the keys before counting, so the number equals Keys.Count.
            result.Add(new DebuggingDataInfo("OptionParams", "LocalOptionParametersWithUnderlying",
                OptionParameterUtil.UnderlyingToProductGroups.Keys.ToList().Count.ToString(), string.Empty,
                DateTime.Now));
            result.Add(new DebuggingDataInfo("OptionParams", "SymbolToParams",
                OptionParameterUtil.SymbolsToProductGroups.Keys.Count.ToString(), string.Empty, DateTime.Now));

            // This row goes under its own category because it reads LocalUserData, not
            // OptionParameterUtil.
            result.Add(new DebuggingDataInfo("LocalUserData", "OptionParametersUnderlyings",
                LocalUserData.OptionParameters.Count.ToString(), string.Empty, DateTime.Now));
        }

        private static void MarketDataCacheStatus(List<DebuggingDataInfo> result)
        {
            // These are entry counts of the two MarketDataCache collections.
            result.Add(new DebuggingDataInfo("MD_Caches", "Quotes",
                MarketDataCache.QuoteCache.Count.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("MD_Caches", "BBO",
                MarketDataCache.BboCache.Count.ToString(), string.Empty, DateTime.Now));
        }

        private static void AddOmmTcpThreadsStatus(List<DebuggingDataInfo> result)
        {
            // RunningNormally is mapped to "OK" or "ERROR!". The market data and account
            // connections are each checked through their own service singleton's OmmTcp object.
            result.Add(new DebuggingDataInfo("TCPThreads", "MD",
                OmmTcpMarketDataService.Instance.OmmTcp.RunningNormally ? "OK" : "ERROR!",
                string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("TCPThreads", "ACCOUNT",
                OmmTcpCommService.Instance.OmmTcp.RunningNormally ? "OK" : "ERROR!", string.Empty,
                DateTime.Now));
        }

        private static void AddMessageBusStatus(List<DebuggingDataInfo> result)
        {
            // Running becomes "OK" or "ERROR!", while QueueCount is reported as its raw number.
            result.Add(new DebuggingDataInfo("MessageBus", "Task", OmmMessageBusService.Instance.Running ? "OK" : "ERROR!",
                string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("MessageBus", "QueueCount", OmmMessageBusService.Instance.QueueCount.ToString(),
                string.Empty, DateTime.Now));
        }

        private static void AddMarketDataTcpStatistics(List<DebuggingDataInfo> result)
        {
            // These are the same four metrics as in AddTcpStatistics, read from the market data
            // service. The category name keeps the two sets of identically labelled rows apart.
            result.Add(new DebuggingDataInfo("MD_TCPConnections", "Connected",
                OmmTcpMarketDataService.Instance.OmmTcp.IsConnect.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("MD_TCPConnections", "QueueCount",
                OmmTcpMarketDataService.Instance.OmmTcp.QueueCount.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("MD_TCPConnections", "Sent",
                OmmTcpMarketDataService.Instance.OmmTcp.PacketsSent.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("MD_TCPConnections", "Received",
                OmmTcpMarketDataService.Instance.OmmTcp.PacketsReceived.ToString(), string.Empty, DateTime.Now));
        }

        private static void AddTcpStatistics(List<DebuggingDataInfo> result)
        {
            // IsLogined is compared with 1, so only that exact value shows "True"; zero or any
            // other value shows "False".
            result.Add(new DebuggingDataInfo("TCPConnections", "IsLogined",
                OmmTcpCommService.Instance.IsLogined == 1 ? "True" : "False", string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("TCPConnections", "Connected",
                OmmTcpCommService.Instance.OmmTcp.IsConnect.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("TCPConnections", "QueueCount",
                OmmTcpCommService.Instance.OmmTcp.QueueCount.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("TCPConnections", "Sent",
                OmmTcpCommService.Instance.OmmTcp.PacketsSent.ToString(), string.Empty, DateTime.Now));
            result.Add(new DebuggingDataInfo("TCPConnections", "Received",
                OmmTcpCommService.Instance.OmmTcp.PacketsReceived.ToString(), string.Empty, DateTime.Now));
        }

        private static void AddLoginAccountInfo(List<DebuggingDataInfo> result)
        {
            // With no logon response, only one row is written. It reuses the label "UserAccount",
            // so a consumer finds that key in both branches, holding either "ERROR" or the session
            // status.
            if (MyAccount.Instance.AccountLogonResponse == null)
            {
                result.Add(new DebuggingDataInfo("AccountInfo", "UserAccount", "ERROR", string.Empty,
                    DateTime.Now));
            }
            else
            {
                result.Add(new DebuggingDataInfo("AccountInfo", "GroupName",
                    MyAccount.Instance.AccountLogonResponse.GroupName, string.Empty, DateTime.Now));
                result.Add(new DebuggingDataInfo("AccountInfo", "GroupId",
                    MyAccount.Instance.AccountLogonResponse.GroupId.ToString(), string.Empty, DateTime.Now));
                result.Add(new DebuggingDataInfo("AccountInfo", "UserName",
                    MyAccount.Instance.AccountLogonResponse.UserName, string.Empty, DateTime.Now));
                result.Add(new DebuggingDataInfo("AccountInfo", "UserAccount",
                    MyAccount.Instance.AccountLogonResponse.SessionStatus.ToString(), string.Empty,
                    DateTime.Now));
            }
        }

        private static void AddRefDataStatistics(List<DebuggingDataInfo> result)
        {
            // The checks short-circuit left to right, so Count is never read when RefData is null.
            // A LastDayInt of zero is treated like empty data. The error row is the only row in
            // the snapshot that puts "Empty" in the fourth field.
            if (StaticData.RefData == null || StaticData.RefData.Count == 0 || StaticData.LastDayInt == 0)
            {
                result.Add(new DebuggingDataInfo("StaticData", "Status", "Error!", "Empty", DateTime.Now));
            }
            else
            {
                result.Add(new DebuggingDataInfo("StaticData", "Status", "OK", string.Empty, DateTime.Now));
                result.Add(new DebuggingDataInfo("StaticData", "DateCount", StaticData.RefData.Count.ToString(),
                    string.Empty, DateTime.Now));

                // This reads the entry for the latest day. The guard above rules out null, empty
                // data and zero, and this line relies on LastDayInt naming an existing entry of
                // RefData.
                var lastDateData = StaticData.RefData[StaticData.LastDayInt];

                result.Add(new DebuggingDataInfo("StaticData", "LatestDate",
                    StaticData.LastDayInt.ToString(), string.Empty, DateTime.Now));
                result.Add(new DebuggingDataInfo("StaticData", "LastDateDataCount", lastDateData.Count.ToString(),
                    string.Empty, DateTime.Now));
            }
        }
    }
}
