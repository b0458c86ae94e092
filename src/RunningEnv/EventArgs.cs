/*
 * Event payloads raised by PositionAndAccountCache, each carrying the changed execution report or
 * order and the PositionAndAccountEventDataMethod value the raiser passed.
 */
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using System;

namespace OmmBase.RunningEnv
{
    public class ExecReportUpdateEventArgs : EventArgs
    {
        public PositionAndAccountEventDataMethod DataMethod { get; set; }
        public ExecutionReport2 Item { get; set; }
    }

    public class OrderUpdateEventArgs : EventArgs
    {
        public PositionAndAccountEventDataMethod DataMethod { get; set; }
        public NewSingleOrder Item { get; set; }
    }
}
