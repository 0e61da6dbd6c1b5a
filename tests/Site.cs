/*
 * Test support shared by the three test classes. Site is an xUnit collection fixture, so one site
 * process serves every test in the "site" collection and is killed when they finish. Tests reach
 * the site through Client and the Http extension methods, which block on each async call. They
 * reach the SQLite database directly through Scalar, AddHotel and AddBooking. Root is found by
 * walking up from the test binaries to the folder that holds the start script.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Conference.Tests
{
    /// <summary>
    /// Starts the site through the README's start command on a free loopback port, once for all tests,
    /// and gives each test a browser-like client (its own cookies, redirects not followed).
    /// </summary>
    public sealed class Site : IDisposable
    {
        public static readonly string Root = FindRoot(AppContext.BaseDirectory);
        private readonly Process process;
        public Uri Address { get; }

        public Site()
        {
            int port = FreePort();
            Address = new Uri($"http://127.0.0.1:{port}/");
            // Runs the start script with PORT set. Its output is redirected and drained by empty
            // handlers, so that a full pipe cannot stall the process.
            var info = new ProcessStartInfo(Path.Combine(Root, "start")) { RedirectStandardOutput = true, RedirectStandardError = true };
            info.Environment["PORT"] = port.ToString();
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            var client = Client();
            // Polls Home/Index once a second for up to five minutes and stops early if the process
            // exits. Connection failures surface from .Result as AggregateException and are
            // retried.
            for (var deadline = DateTime.Now.AddMinutes(5); DateTime.Now < deadline && !process.HasExited; Thread.Sleep(1000))
            {
                try
                {
                    if (client.GetAsync("Home/Index").Result.StatusCode == HttpStatusCode.OK)
                        return;
                }
                catch (AggregateException) { }
            }
            // The process tree is killed before throwing, because an object whose constructor
            // throws is never handed back to be disposed.
            Dispose();
            throw new InvalidOperationException("The site did not start.");
        }

        public HttpClient Client()
        {
            // Each client has its own cookie jar, so sessions never mix between clients. Redirects
            // are not followed, so tests can read the Location header.
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            return new HttpClient(handler) { BaseAddress = Address, Timeout = TimeSpan.FromMinutes(2) };
        }

        /// <summary>The first column of the first row that the query finds in the site's database.</summary>
        public static object Scalar(string sql, params object[] values)
        {
            // Opens a new connection for each call to src/App_Data/Records.db; parameters are
            // named $0, $1 and so on, in the order of the values.
            using var connection = new SqliteConnection($"Data Source={Path.Combine(Root, "src", "App_Data", "Records.db")}");
            connection.Open();
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("$" + i, values[i]);
            return command.ExecuteScalar();
        }

        /// <summary>Puts a hotel straight into the database; its id.</summary>
        public static long AddHotel(string name, string location, string type, int capacity, int budget, string from = "2027-01-01", string until = "2027-12-31") =>
            (long)Scalar("INSERT INTO Hotels (HotelName, Location, Type, Capacity, Budget, StartingAvailableDate, EndingAvailableDate) " +
                "VALUES ($0, $1, $2, $3, $4, $5 || ' 00:00:00', $6 || ' 00:00:00') RETURNING Id", name, location, type, capacity, budget, from, until);

        /// <summary>Puts a booking straight into the database; its id.</summary>
        public static long AddBooking(long customer, long hotel, long? package) =>
            (long)Scalar("INSERT INTO Bookings (CustomerId, RoomId, PackageId, CheckIn, CheckOut) " +
                "VALUES ($0, $1, $2, '2027-02-01 00:00:00', '2027-02-02 00:00:00') RETURNING Id", customer, hotel, (object)package ?? DBNull.Value);

        /// <summary>
        /// Ten hex digits of a new GUID follow the prefix, as in hotel3f9a0c12de, which keeps names
        /// distinct across runs on the same database.
        /// </summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Kills the start script and every process it started, so the web server does not outlive
        /// the tests.
        /// </summary>
        public void Dispose() => process.Kill(entireProcessTree: true);

        /// <summary>
        /// Walks up one folder at a time. The trailing / is trimmed first, because GetDirectoryName
        /// of /repo/tests/bin/ would give /repo/tests/bin itself instead of /repo/tests.
        /// </summary>
        private static string FindRoot(string folder) =>
            File.Exists(Path.Combine(folder, "start")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd('/')));

        /// <summary>
        /// Binds port 0 so the OS picks a free port, then also requires port + 1 to be bindable,
        /// and tries again otherwise. If 40000 is handed out but 40001 is busy, another port is
        /// tried. Either port is known to be free only at the moment of the check.
        /// </summary>
        private static int FreePort()
        {
            while (true)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                try
                {
                    var next = new TcpListener(IPAddress.Loopback, port + 1);
                    next.Start();
                    next.Stop();
                    return port;
                }
                catch (SocketException) { }
            }
        }
    }

    /// <summary>
    /// Ties the "site" collection name used by the test classes to one shared Site instance.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    public static class Http
    {
        public static HttpResponseMessage Get(this HttpClient client, string path) => client.GetAsync(path).Result;

        public static HttpResponseMessage Post(this HttpClient client, string path, params (string, string)[] fields) =>
            client.PostAsync(path, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)))).Result;

        public static string Text(this HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

        /// <summary>The path a redirect sends the browser to.</summary>
        public static string Location(this HttpResponseMessage response) =>
            response.Headers.Location == null ? null : new Uri(new Uri("http://x"), response.Headers.Location).AbsolutePath;
    }
}
