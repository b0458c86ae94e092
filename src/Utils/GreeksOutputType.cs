/*
 * The values are powers of two, so they combine: Vol | Price is 5.
 */
using System;
using System.Collections.Concurrent;

using NLog;
using OmmModels.Models.Customized;
using QLNet;


namespace OmmBase.Utils
{
    [Flags]
    public enum GreeksOutputType
    {
        None = 0,
        Vol = 1,
        Greeks = 2,
        Price = 4,
    }
}
