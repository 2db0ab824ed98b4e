// Serves the web-service stand-in on 127.0.0.1: WebService.exe <port> [data file]
using System;
using System.IO;
using System.Threading;

namespace OmamoriStubs
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 8080;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "webservice.txt");
            new WebServiceStub(data).Start(port);
            Console.WriteLine("Web-service stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
