// STAND-IN: the console host of the stand-in device (see StandInDevice.cs); it is no part of the library.
using System;
using System.Net;
using System.Threading;

namespace DeviceStandIn
{
    internal static class Program
    {
        // Usage: DeviceStandIn [address] [port]; commands on standard input: "db NUMBER LENGTH", "quit".
        private static int Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            int port = args.Length > 1 ? int.Parse(args[1]) : 102;
            using StandInDevice device = new StandInDevice(address, port);
            device.Start();
            Console.WriteLine($"Stand-in device listening on {device.EndPoint}.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    return 0;
                }
                if (words[0] == "db" && words.Length == 3)
                {
                    device.CreateDataBlock(int.Parse(words[1]), int.Parse(words[2]));
                    Console.WriteLine($"DB{words[1]} has {words[2]} bytes.");
                }
                else
                {
                    Console.WriteLine("Commands: db NUMBER LENGTH | quit");
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
