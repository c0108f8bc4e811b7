// STAND-IN: the console host of the stand-in device (see StandInDevice.cs); it is no part of the library.
using System;
using System.Net;
using System.Threading;

namespace DeviceStandIn
{
    internal static class Program
    {
        // Usage: DeviceStandIn [address] [port]; commands on standard input: "db NUMBER LENGTH",
        // "alarm nc NUMBER [PARAMETER...]", "alarm plc NUMBER", "alarm msg CHANNEL TEXT...",
        // "clear nc NUMBER", "clear plc NUMBER", "clear msg CHANNEL", "quit".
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
                else if ((words[0] == "alarm" || words[0] == "clear") && words.Length >= 3 && int.TryParse(words[2], out int number))
                {
                    bool raise = words[0] == "alarm";
                    try
                    {
                        switch (words[1])
                        {
                            case "nc" when raise:
                                Console.WriteLine($"NC alarm {number} raised, instance {device.RaiseNcAlarm(number, words[3..])}.");
                                break;
                            case "nc":
                                Console.WriteLine(device.ClearNcAlarm(number) ? $"NC alarm {number} cleared." : $"NC alarm {number} is not active.");
                                break;
                            case "plc" when raise:
                                device.RaisePlcAlarm(number);
                                Console.WriteLine($"PLC alarm {number} raised.");
                                break;
                            case "plc":
                                device.ClearPlcAlarm(number);
                                Console.WriteLine($"PLC alarm {number} cleared.");
                                break;
                            case "msg" when raise:
                                device.ShowNcMessage(number, string.Join(" ", words[3..]));
                                Console.WriteLine($"Message shown in channel {number}.");
                                break;
                            case "msg":
                                device.ClearNcMessage(number);
                                Console.WriteLine($"Message of channel {number} cleared.");
                                break;
                            default:
                                Console.WriteLine("alarm|clear nc|plc|msg NUMBER ...");
                                break;
                        }
                    }
                    catch (ArgumentException ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                else
                {
                    Console.WriteLine("Commands: db NUMBER LENGTH | alarm nc NUMBER [PARAMETER...] | alarm plc NUMBER | alarm msg CHANNEL TEXT | clear nc|plc NUMBER | clear msg CHANNEL | quit");
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
