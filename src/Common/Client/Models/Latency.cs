using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Common.Client.Models
{
    /// <summary>
    /// Round-trip times of the connection; the average covers the last ten measured.
    /// </summary>
    public class Latency
    {
        private const int NbLatencyRecords = 10;
        private readonly ConcurrentQueue<double> _latencies = new ConcurrentQueue<double>();

        public void AddLatency(TimeSpan roundTrip)
        {
            _latencies.Enqueue(roundTrip.TotalMilliseconds);
            while (_latencies.Count > NbLatencyRecords)
            {
                _latencies.TryDequeue(out _);
            }
        }

        /// <summary>Average in whole milliseconds; 0 before any measure.</summary>
        public long GetAverageLatency() => (long)Math.Round(_latencies.DefaultIfEmpty().Average());
    }
}
