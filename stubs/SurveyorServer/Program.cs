// Stand-in for the iGPS metrology (surveyor) server (see Server.cs): the console start.
// SurveyorServer.exe FRAMES_FILE [--group ADDRESS:PORT] [--tcp ADDRESS:PORT] [--interval MS]
using System;
using System.Net;
using System.Threading;

namespace SurveyorServer
{
    /// <summary>
    /// Reads the frames file and the optional group, TCP and interval options (loopback:8000,
    /// loopback port 0 and 100 ms by default), starts Server, then sleeps until the process is
    /// killed.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string framesFile = null;
            IPEndPoint group = new IPEndPoint(IPAddress.Loopback, 8000);
            IPEndPoint tcp = new IPEndPoint(IPAddress.Loopback, 0);
            int interval = 100;

            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--group": group = ParseEndPoint(args[++i]); break;
                    case "--tcp": tcp = ParseEndPoint(args[++i]); break;
                    case "--interval": interval = int.Parse(args[++i]); break;
                    default: framesFile = args[i]; break;
                }
            }
            if (framesFile == null)
            {
                Console.Error.WriteLine("usage: SurveyorServer.exe FRAMES_FILE [--group ADDRESS:PORT] [--tcp ADDRESS:PORT] [--interval MS]");
                return 1;
            }

            Server server = new Server(framesFile, group, tcp, interval);
            server.Start();
            Console.WriteLine("SurveyorServer stand-in: frames from {0}, TCP {1}, discovery on {2}", framesFile, server.LocalEndPoint, group);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static IPEndPoint ParseEndPoint(string text)
        {
            int colon = text.LastIndexOf(':');
            return new IPEndPoint(IPAddress.Parse(text.Substring(0, colon)), int.Parse(text.Substring(colon + 1)));
        }
    }
}
