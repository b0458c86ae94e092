/*
 * Starts and runs the client's long-lived background loops: the queue health watchdog, the greeks
 * calculation and the log cache drain. Each loop is a never-ending Task launched by its Start
 * method. The watchdog reads queue counts and the idle timestamps that the other loops and the
 * message bus write. It ends the process once any queue grows past the hard limit.
 */
using System;
using NLog;
using System.Threading.Tasks;
using OmmBase.Models;
using OmmBase.RunningEnv;

namespace OmmBase.Services
{
    public static class TaskBackgroundService
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();


        private static Task QueueHealthTask { get; set; }

        public static void StartQueueHealth()
        {
            // Only a task currently in the Running state blocks a second start, and in that case
            // the call throws.
            if (QueueHealthTask is {Status: TaskStatus.Running})
                throw new ApplicationException("Queue Health Checks task has been already started! Check your code!");

            QueueHealthTask = new Task(RunQueueHealth);
            QueueHealthTask.Start();
        }

        private static void RunQueueHealth()
        {
            // Idle timestamps older than 30 seconds produce a warning. Greeks and Logs warn above
            // 100000 items and the bus above 1000000. Any queue above 100000000 ends the process.
            var queueWarningSecond = 30;
            var greekWarningLength = 100000; // About greek queue,most calculations
            var applicationStopWorking = 100000000;
            var messageBusLength = 1000000; // bus message queue

            System.Threading.Thread.CurrentThread.Name = "Queue Health Checks";
            while (true)
            {
                System.Threading.Thread.Sleep(2000);
                var oldTime = DateTime.Now.AddSeconds(-queueWarningSecond);

                //1.Check the queue length
                CheckQueueHealthLength(GreeksVolsCache.MarketQuoteQs.Count, greekWarningLength, applicationStopWorking, "Greeks");
                CheckQueueHealthLength(LogCache.Queue.Count, greekWarningLength, applicationStopWorking, "Logs");
                CheckQueueHealthLength(OmmMessageBusService.Instance.QueueCount, messageBusLength, applicationStopWorking, "Bus");

                //2.Check if there is any queue idle time;
                if (GreeksVolsCache.LatestIdleTime < oldTime)
                    Log.Warn($"Greeks task queue has been non-stop working {(DateTime.Now - GreeksVolsCache.LatestIdleTime).TotalSeconds:F0} seconds!!.");
                if (LatestLogQueueIdleTime < oldTime)
                    Log.Warn($"Logs task queue has been non-stop working {(DateTime.Now - LatestLogQueueIdleTime).TotalSeconds:F0} seconds!!.");
                if (OmmMessageBusService.LatestIdleTime < oldTime)
                    Log.Warn($"Bus message task queue has been non-stop working {(DateTime.Now - OmmMessageBusService.LatestIdleTime).TotalSeconds:F0} seconds!!.");
            }
        }

        /// <summary>
        /// The warning test and the exit test are independent. A length of 150000 against a warning
        /// limit of 100000 only logs an error, while a length above the stop limit logs that error
        /// and then exits.
        /// </summary>
        public static void CheckQueueHealthLength(int queueLength, int allQueueWarningLength,
            int applicationStopWorkingLength, string queueModel)
        {
            if (queueLength > allQueueWarningLength)
                Log.Error(
                    $"MODEL:{queueModel} Queue length warning!! Current:{queueLength}, Program will stop working once reached {applicationStopWorkingLength}!! PLEASE SAVE YOUR WORK AND REPORT THIS ISSUE TO YOUR ADMIN!");

            if (queueLength > applicationStopWorkingLength)
            {
                Log.Fatal("NOW PROGRAM WILL EXIT!!!");
                Log.Fatal("Queue limitation has been reached!!! To protect your work, the client is exiting!!!");

                // Flushing and pausing let the fatal messages reach the log before
                // Environment.Exit returns the QueueLimitationError code.
                LogManager.Flush();
                System.Threading.Thread.Sleep(1000);
                Environment.Exit((int) AppExitCode.QueueLimitationError);
            }
        }



        private static Task GreeksUpdateTask { get; set; }

        public static void StartGreeksUpdate()
        {
            if (GreeksUpdateTask is {Status: TaskStatus.Running})
                throw new ApplicationException("GreeksUpdate task has been already started! Check your code!");

            GreeksUpdateTask = new Task(GreeksVolsCache.GreekCalcTask);
            GreeksUpdateTask.Start();
        }




        private static Task LogCacheTask { get; set; }


        public static void StartLogCache()
        {
            // Unlike the other starters, a running task makes this a silent no-op. Log entries
            // queued before the start are discarded.
            if (LogCacheTask is {Status: TaskStatus.Running}) return;

            while (!LogCache.Queue.IsEmpty) LogCache.Queue.TryDequeue(out _);

            LogCacheTask = new Task(RunLogCache);
            LogCacheTask.Start();
        }

        public static DateTime LatestLogQueueIdleTime { get; set; }

        private static void RunLogCache()
        {
            System.Threading.Thread.CurrentThread.Name = "Log Cache _queue Task";

            while (true)
            {
                // Stamped on every pass before the 500 ms sleep, so the stamp only falls 30
                // seconds behind when a single drain runs that long.
                LatestLogQueueIdleTime = DateTime.Now;
                System.Threading.Thread.Sleep(500);

                if (LogCache.Queue.IsEmpty)
                {
                    //Do nothing.
                    continue;
                }

                while (!LogCache.Queue.IsEmpty)
                {
                    // Each entry is appended to the cache and then handed to OnLogs, in dequeue
                    // order.
                    LogCache.Queue.TryDequeue(out var log);
                    LogCache.Cache.Add(log);
                    LogCache.OnLogs(log);
                }
            }
        }
    }
}
