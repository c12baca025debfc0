// Starts the stand-in radio (see Radio.cs) until the process is stopped.
using System;
using System.Net;
using System.Threading;

namespace RadioStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono RadioStandIn.exe ADDRESS TRACK_FILE [KEY [DELTA]]");
                return 2;
            }
            Radio radio = new Radio(IPAddress.Parse(args[0]), args[1], args.Length > 2 ? args[2] : Radio.DEFAULT_KEY, args.Length > 3 ? args[3] : Radio.DEFAULT_DELTA);
            radio.Start();
            Console.WriteLine("Stand-in radio on {0}: XNL/XCMP on TCP 8002, LRRP on UDP 4001. Ctrl+C stops it.", args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
