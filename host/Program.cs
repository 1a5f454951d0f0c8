using System;
using System.Configuration;
using System.Threading;
using IXVEVO.GARROLOR.ServiceAPI.UIData;
using ServiceStack;

namespace IXVEVO.GARROLOR.Host
{
    /// <summary>
    /// The start: MyAppHost.Init() (which loads the licence first), then the listener on
    /// App.config's ListenUrl until Enter is pressed or the process is killed.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            string url = ConfigurationManager.AppSettings["ListenUrl"];
            if (string.IsNullOrWhiteSpace(url))
            {
                Console.Error.WriteLine("App.config: appSettings key 'ListenUrl' is missing.");
                return 2;
            }

            ServiceStackHost host;
            try
            {
                host = new MyAppHost().Init();
            }
            catch (LicenseException ex)
            {
                Console.Error.WriteLine("The service did not start: the ServiceStack licence was refused: " + ex.Message);
                return 1;
            }

            host.Start(url);
            Console.WriteLine("Listening on {0} (Enter stops it).", url);
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);  // no console input: run until killed
            host.Stop();
            return 0;
        }
    }
}
