/*
 * Event arguments that pair a Portfolio item with a PositionAndAccountEventDataMethod value; both
 * are set after construction.
 */
using OmmModels.Models.Omm;
using System;

namespace OmmBase.RunningEnv
{
    public class PortfolioUpdateEventArgs : EventArgs
    {
        public PositionAndAccountEventDataMethod DataMethod { get; set; }
        public Portfolio Item { get; set; }
    }
}
