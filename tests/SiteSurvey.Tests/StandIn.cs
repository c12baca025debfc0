using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using RadioStandIn;
using Xunit;

// The libraries keep process-wide singletons and bind UDP port 4001, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SiteSurvey.Tests
{
    internal static class StandIn
    {
        /// <summary>
        /// Starts the stand-in radio on the address with a track of the given lines.
        /// </summary>
        public static Radio Start(string address, params string[] track)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, track);
            Radio radio = new Radio(IPAddress.Parse(address), file);
            radio.Start();
            return radio;
        }

        public static bool Wait(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
