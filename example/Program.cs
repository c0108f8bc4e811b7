using System;
using Sinumerik.Advanced;

// Connects a SinumerikClient to the controller whose address is given (127.0.0.1 by default), writes and reads back
// a few NC variables and PLC values, prints them, and disconnects.
internal static class Program
{
    private static int Main(string[] args)
    {
        string host = args.Length > 0 ? args[0] : "127.0.0.1";

        using (SinumerikClient client = new SinumerikClient("sinumerik://" + host))
        {
            client.Connect();
            Console.WriteLine($"Connected to {host}: {client.State}");

            client.WriteValue("/Channel/Parameter/R[u1,3]", 12.5);
            Console.WriteLine($"R[u1,3]  = {client.ReadValue<double>("/Channel/Parameter/R[u1,3]")}");

            client.WriteValue("/Channel/Parameter/R[u1,4]", new[] { 1.5, 2.5, 3.5 });
            Console.WriteLine($"R[u1,4..6] = {string.Join(", ", client.ReadValue<double>("/Channel/Parameter/R[u1,4]", 3))}");

            client.WriteValue("DB1.DBW0", (short)4711);
            Console.WriteLine($"DB1.DBW0 = {client.ReadValue("DB1.DBW0")}");

            client.WriteValue("MB3", (byte)42);
            Console.WriteLine($"MB3      = {client.ReadValue("MB3")}");

            client.Disconnect();
            Console.WriteLine($"Disconnected: {client.State}");
        }

        return 0;
    }
}
