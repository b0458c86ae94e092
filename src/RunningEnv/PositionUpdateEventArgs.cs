/*
 * Event arguments that pair a Position item with a PositionAndAccountEventDataMethod value; both
 * are set after construction.
 */
using OmmModels.Models.Omm;
using System;

namespace OmmBase.RunningEnv
{
    public class PositionUpdateEventArgs : EventArgs
    {
        public PositionAndAccountEventDataMethod DataMethod { get; set; }
        public Position Item { get; set; }
    }
}
