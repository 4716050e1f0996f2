// Stand-in for the app's backend (and the geocoding service): starts the replacement server on
// 127.0.0.1 and keeps it running until Ctrl+C or the end of the process.
namespace Fenrolix.Server
{
    internal static class Program
    {
        /// <summary>
        /// The port is the first argument, else FENROLIX_SERVER_PORT, else 5080.
        /// </summary>
        private static void Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FENROLIX_SERVER_PORT");
            using (var server = new ReplacementServer(string.IsNullOrEmpty(port) ? 5080 : int.Parse(port)))
            {
                Console.WriteLine(server.Url);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.Wait();
            }
        }
    }
}
