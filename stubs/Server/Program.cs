// Stand-in for the game's remote server: the console entry point that runs RunServer until Ctrl-C.
using System;
using System.Threading;

internal static class ServerMain
{
    // Arguments: a number is the port, anything else a JSON file holding the tweak table.
    private static void Main(string[] args)
    {
        int port = 8642;

        RunServer server = new RunServer();
        foreach (string arg in args)
        {
            int argPort;
            if (int.TryParse(arg, out argPort))
            {
                port = argPort;
            }
            else
            {
                server.LoadTweaks(arg);
            }
        }

        ManualResetEvent stop = new ManualResetEvent(false);
        Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
        {
            e.Cancel = true;
            stop.Set();
        };

        server.Start(port);
        Console.WriteLine("[server] listening on http://127.0.0.1:" + server.Port + RunServer.PATH + " (" + server.Tweaks.Count + " tweaks)");
        stop.WaitOne();
        server.Stop();
        Console.WriteLine("[server] stopped");
    }
}
