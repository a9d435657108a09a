/*
 * Holds the application's shared paths, service addresses and helpers, and starts the program.
 * initialise must run first because it sets the folders that logging, kill and the download code
 * rely on. An authorisation code is decoded into an AuthenticatedCode, confirmed by a server post
 * for clients other than SL, checked against the last download time and then saved to user
 * settings. Main allows a single running instance, shows the loading form, and opens the library
 * only if that form left a catalogue in lc.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
namespace Scope_Library
{
    /// <summary>
    /// Result of decoding an authorisation code; valid stays false unless a client prefix and a
    /// parseable expiry date were both found.
    /// </summary>
    public class AuthenticatedCode
    {
        /// <summary>
        /// The code as received, before decoding; left null when decoding fails early.
        /// </summary>
        public string authcode;
        public string client;
        /// <summary>
        /// Null when the text after the hyphen could not be parsed as a date.
        /// </summary>
        public DateTime? expiryDate;
        public bool valid;
    }
    public static class GlobalClass
    {
        /// <summary>
        /// Main opens the library window only when the loading form has set this to a non-null
        /// value.
        /// </summary>
        public static LibraryCatalogue.LibraryCatalogues lc = null;
        public static string ApplicationTitle = "Scope Library by Welvivex Kitchens";
        /// <summary>
        /// Empty until initialise runs, so Log called earlier would write to a Log folder relative
        /// to the current directory.
        /// </summary>
        public static string LocalApplicationFolder = "";
        public static string documentLibraryFolder = "";
        public static string documentLibraryImagesFolder = "";

        public static string documentLibraryFileType = ".scope";
        /// <summary>
        /// Download target in the system temp folder, set by initialise.
        /// </summary>
        public static string tempfile = "";

        public static string WebUserAgent = "Scope Library App";

        public static string registerComputerandgetLibrary = "http://library.catalogue.example/admin/index.php/api/registerComputer";
        public static string cataloguedownloadjsonurl = "http://library.catalogue.example/admin/index.php/api/downloadCatalogue";
        public static string cataloguepdfurl = "http://library.catalogue.example/admin/";
        public static string authoriseurl = "http://library.catalogue.example/admin/index.php/api/authoriseComputer";
        public static string authoriseClienturl = "http://library.catalogue.example/admin/index.php/api/authoriseClient";
        /// <summary>
        /// Appends the message and full exception text to one log file per calendar day, creating
        /// the Log folder when missing, and returns the same exception so the call can be chained.
        /// </summary>
        internal static Exception Log(this Exception ex)
        {
            var folder = Path.Combine(LocalApplicationFolder, "Log");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            File.AppendAllText(folder + @"\Scopelog" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", "\n\n" + DateTime.Now.ToString("HH:mm:ss") + ": " + ex.Message + "\n" + ex.ToString() + "\n");
            return ex;
        }
        /// <summary>
        /// Same per-day log file as the exception overload, with only a timestamp and the given
        /// text.
        /// </summary>
        internal static void Log(string msg)
        {
            var folder = Path.Combine(LocalApplicationFolder, "Log");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            File.AppendAllText(folder + @"\Scopelog" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", "\n\n" + DateTime.Now.ToString("HH:mm:ss") + ": " + msg + "\n");
        }
        /// <summary>
        /// Shows msg when given, otherwise the exception message, and returns the exception for
        /// chaining.
        /// </summary>
        internal static Exception Display(this Exception ex, string msg = null, MessageBoxIcon img = MessageBoxIcon.Error)
        {
            MessageBox.Show(msg ?? ex.Message, "", MessageBoxButtons.OK, img);
            return ex;
        }
        /// <summary>
        /// Under a debugger the application folder is the build output; otherwise it is the
        /// per-user local application data folder, which is created in both cases.
        /// </summary>
        public static void initialise()
        {
            string localappdataappfolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            localappdataappfolder = Path.Combine(localappdataappfolder, "Scope Library");
            if (!Directory.Exists(localappdataappfolder))
            {
                Directory.CreateDirectory(localappdataappfolder);
            }

            if (Debugger.IsAttached)
            {
                LocalApplicationFolder = AppDomain.CurrentDomain.BaseDirectory;
            }
            else
            {
                //installs directly to app data local \ scope library

                LocalApplicationFolder = localappdataappfolder + Path.DirectorySeparatorChar;
            }

            documentLibraryFolder = Path.Combine(LocalApplicationFolder, @"Resources\SL");
            documentLibraryImagesFolder = Path.Combine(LocalApplicationFolder, @"Resources\SL\ims");
            // CreateDirectory also creates the missing Resources and SL folders above ims.
            if (!Directory.Exists(documentLibraryImagesFolder)) { Directory.CreateDirectory(documentLibraryImagesFolder); }
            tempfile = Path.GetTempPath() + @"scopedownload.scope";
        }

        /// <summary>
        /// Recursively deletes the SL folder, including its images; any failure is logged rather
        /// than thrown.
        /// </summary>
        public static void kill()
        {
            try
            {
                if (Directory.Exists(documentLibraryFolder))
                {
                    DirectoryInfo dirinfo = new DirectoryInfo(documentLibraryFolder);
                    dirinfo.Delete(true);
                }
            }
            catch (Exception ex)
            {
                ex.Log();
            }
        }

        /// <summary>
        /// Decodes the code and splits the text at its first hyphen into client and expiry date; on
        /// any exception the error is logged and the partly filled result is returned with valid
        /// still false.
        /// </summary>
        public static AuthenticatedCode DecodeAuthCode(string authcode)
        {

            AuthenticatedCode AC = new AuthenticatedCode();
            try
            {
                if (string.IsNullOrEmpty(authcode))
                {
                    AC.valid = false;
                }
                else
                {
                    string authdecode = StringCipher.Base64Decode(authcode);
                    if (!authdecode.Contains("-"))
                    {
                        AC.valid = false;
                    }
                    else
                    {
                        AC.authcode = authcode;
                        // Everything before the first hyphen, which is empty when the text starts
                        // with a hyphen.
                        AC.client = authdecode.Substring(0, authdecode.IndexOf("-"));
                        AC.expiryDate = convertAuthDate(authdecode);
                        if (!AC.expiryDate.HasValue)
                        {
                            AC.valid = false;
                        }
                        else
                        {
                            AC.valid = true;
                        }
                    }
                }
            }
            catch (Exception ex) { ex.Log(); }

            return AC;
        }

        /// <summary>
        /// Parses the text after the first hyphen using Australian culture rules, where the day
        /// comes before the month. With no hyphen, IndexOf gives -1, so the whole string is parsed.
        /// Returns null on parse failure or exception.
        /// </summary>
        public static DateTime? convertAuthDate(string authcode)
        {

            try
            {
                var authdate = authcode.Substring(authcode.IndexOf("-") + 1);
                if (authdate == null) return null;

                DateTime d;
                if (!DateTime.TryParse(authdate, new CultureInfo("en-AU"), DateTimeStyles.None, out d))
                {
                    return null;
                }
                else
                {
                    return d;
                }

            }
            catch (Exception ex) { ex.Log(); return null; }
        }
        /// <summary>
        /// Posts the client prefix and machine-user name to the authorise address. A reply of FAIL
        /// or an empty reply marks the code invalid; any other reply only re-decodes the stored
        /// code, so the reply's content is not used. An exception leaves AC unchanged.
        /// </summary>
        public static AuthenticatedCode authoriseScopeOnline(AuthenticatedCode AC)
        {
            PingASync x = new PingASync();
            // Kept aside because AC is replaced by the re-decoded value.
            var authdata = AC.authcode;
            Dictionary<string, string> formData = new Dictionary<string, string>
            {
                { "ClientPrefix", AC.client },
                { "computer", Environment.MachineName + "-" + Environment.UserName }
            };
            try
            {
                var reply = x.CanPostforResponse(authoriseurl, formData);
                if (reply == "FAIL" || reply == "")
                {
                    AC.valid = false;
                }
                else
                {
                    AC = DecodeAuthCode(authdata);
                }
            }
            catch (Exception ex) { ex.Log(); }


            return AC;
        }
        /// <summary>
        /// Reads the saved last-download time with Australian culture rules, and falls back to the
        /// current time when the setting is missing or unparseable.
        /// </summary>
        public static DateTime getlastDownloadTime()
        {
            DateTime d;
            if (!DateTime.TryParse(Properties.Settings.Default.jsonlastdownload, new CultureInfo("en-AU"), DateTimeStyles.None, out d))
            {
                d = DateTime.Now;
            }
            return d;
        }

        /// <summary>
        /// Returns true only for a new install or for a valid code that has not expired. With
        /// manual set, a code that decodes as valid is saved before the server and date checks, so
        /// it stays saved even if those checks then fail.
        /// </summary>
        public static bool validatauthecode(string authcode, bool manual = false)
        {
            try
            {
                bool result = false;
                AuthenticatedCode AC = DecodeAuthCode(authcode);
                if (manual && AC.valid)
                {
                    Properties.Settings.Default.authcode = AC.authcode;
                    Properties.Settings.Default.client = AC.client;
                    Properties.Settings.Default.Save();
                }
                // Codes for the SL client are checked offline only; every other client needs a
                // server reply that is neither FAIL nor empty.
                if (AC.client != "SL")
                {
                    AC = authoriseScopeOnline(AC);
                }

                if (AC.authcode == "DEMOEXPIRED")
                {
                    Log("Demo Expired");
                    return result;
                }
                // The welcome path returns true without saving anything to settings.
                if (AC.authcode == "NEWINSTALL")
                {
                    AC.client = "SL";
                    MessageBox.Show("You will need to obtain an authorisation code from Welvivex Kitchens. " +
                        "\nSee help menu for contact information." +
                        "\n\nIn the mean time we just need to perform a little house cleaning, this may take upto a minute to complete!"
                        , "Welcome to Scope Library", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    authcode = StringCipher.Base64Encode(AC.client + DateTime.Now.AddDays(7).ToString("d/MM/yyyy"));
                    result = true;
                    Log("New Install");
                }
                else
                {
                    if (!AC.valid)
                    {
                        Log("Invalid Authcode");
                        return result;
                    }

                    var date = getlastDownloadTime();

                    // Fails when the expiry is before the last recorded download, or when the
                    // current time is earlier than that download time. A null expiry cannot reach
                    // this line, because invalid codes have already returned.
                    if (AC.expiryDate < date || DateTime.Now < date)
                    {
                        Log("Authcode Date is less than current date");
                        return result;
                    }
                    else
                    {
                        result = true;
                    }

                    if (result)
                    {
                        Log("Save Authcode");
                        // Saves the caller's original string, not a re-encoded value.
                        Properties.Settings.Default.authcode = authcode;
                        Properties.Settings.Default.client = AC.client;
                        Properties.Settings.Default.Save();
                    }
                }

                return result;
            }
            catch (Exception ex) { ex.Log(); return false; }
        }
    }
    internal static class Program
    {
        /// <summary>
        /// Name of the single-instance mutex.
        /// </summary>
        private static string appGuid = "e99b3c8d-54e5-47b6-8963-9c156753cfa5";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The Global prefix makes the mutex machine-wide. WaitOne(0) returns at once, so a
            // second instance finds it held and leaves Main without showing any window.
            using (var mutex = new System.Threading.Mutex(false, @"Global\" + appGuid))
            {
                if (mutex.WaitOne(0, false))
                {
                    GlobalClass.initialise();

                    Loading loading = new Loading();
                    // Modal; the program only continues once this form closes, and the check below
                    // relies on it having filled lc.
                    loading.ShowDialog();

                    if (GlobalClass.lc != null)
                    {
                        Application.Run(new Library());

                    }
                    else
                    {
                        Application.Exit();
                    }
                }
            }
        }
    }
}
