/*
 * Test helpers that give each test fresh program folders and, where needed, a local catalogue
 * server. TestFolders sets XDG_DATA_HOME to a new temporary folder, calls GlobalClass.initialise
 * and clears GlobalClass.lc. CatalogueServer picks a free port and starts the Python stub on it
 * over its own temporary folder. It waits until the stub accepts connections and then redirects
 * GlobalClass's URLs to it. Both helpers change static state, so test parallelisation is turned
 * off for the assembly.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scope_Library.Tests
{
    /// <summary>
    /// Starts the program's folders afresh in a temporary folder, through GlobalClass.initialise.
    /// </summary>
    public static class TestFolders
    {
        public static string Temporary()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static void Use()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temporary());
            GlobalClass.initialise();
            // GlobalClass.lc is static, so clearing it removes any library left behind by an
            // earlier test.
            GlobalClass.lc = null;
        }

        public static string LogText()
        {
            // The day's log is Scopelog followed by today's date as yyyy-MM-dd and .log, joined to
            // the Log folder with a literal backslash.
            return File.ReadAllText(Path.Combine(GlobalClass.LocalApplicationFolder, "Log") + @"\Scopelog" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        }
    }

    /// <summary>
    /// Runs stubs/catalogue_server.py on 127.0.0.1 over a temporary library folder and points
    /// GlobalClass's URLs at it, with fresh program folders.
    /// </summary>
    public sealed class CatalogueServer : IDisposable
    {
        public readonly string Folder = TestFolders.Temporary();
        private readonly Process process;

        public CatalogueServer()
        {
            // Binding to port 0 lets the operating system choose a free port; the listener is then
            // stopped so the stub can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until a folder holding stubs is found; if
            // none exists, the walk ends in an exception once no parent is left.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "catalogue_server.py") + "\" " + port + " \"" + Folder + "\"") { UseShellExecute = false });
            // Polls up to 101 times, 100 ms apart, until the stub accepts a connection; when tries
            // reaches 100 the filter no longer matches, so that failure escapes.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(100);
                }
            }

            var admin = "http://127.0.0.1:" + port + "/admin/";
            GlobalClass.cataloguepdfurl = admin;
            GlobalClass.cataloguedownloadjsonurl = admin + "index.php/api/downloadCatalogue";
            GlobalClass.authoriseurl = admin + "index.php/api/authoriseComputer";
            // Folders are reset after the URLs are redirected, so every server test starts with
            // empty caches and no library.
            TestFolders.Use();
        }

        /// <summary>Adds a catalogue "Category/Stem": its .pdf and, with image, its .png.</summary>
        public void Add(string catalogue, bool image = true)
        {
            // The catalogue is a relative path such as Doors/Shaker; its category folder is
            // created, the stem gets a .pdf, and it gets a .png when image is true.
            var path = Path.Combine(Folder, catalogue);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".pdf", "%PDF-1.4");
            if (image)
            {
                // A blank 4 by 4 bitmap is enough to give a decodable PNG.
                using (var bitmap = new Bitmap(4, 4))
                {
                    bitmap.Save(path + ".png", ImageFormat.Png);
                }
            }
        }

        public void Dispose()
        {
            // Waiting after Kill makes sure the stub has exited and freed its port before the next
            // test starts.
            process.Kill();
            process.WaitForExit();
        }
    }
}
