/*
 * Runs the start-up dialog. When the dialog is first shown, it checks the stored authorisation
 * code. It then either starts loading at once or shows the code box and button, and an accepted
 * code hides them again and starts the same load. The load runs on the bwLoad background worker,
 * which fills GlobalClass.lc and sends progress to the bar. When the worker finishes, any
 * exception it returned is displayed and the dialog closes, whether or not the library loaded.
 */
using Newtonsoft.Json;
using Scope_Library.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Scope_Library
{
    public partial class Loading : Form
    {
        public Loading()
        {
            InitializeComponent();
        }

        private void Loading_Shown(object sender, EventArgs e)
        {
            if (GlobalClass.validatauthecode(Settings.Default.authcode))
            {
                startLoad();
            }
            else
            {
                lblStatus.Text = "Please enter your authorisation code.";
                txtAuthcode.Visible = true;
                btnAuthorise.Visible = true;
            }
        }

        private void btnAuthorise_Click(object sender, EventArgs e)
        {
            // A typed code is checked with the extra true argument, while the stored code in
            // Loading_Shown uses the single-argument form.
            if (GlobalClass.validatauthecode(txtAuthcode.Text, true))
            {
                // The controls are hidden before the load starts because RunWorkerAsync throws if
                // the worker is already busy.
                txtAuthcode.Visible = false;
                btnAuthorise.Visible = false;
                startLoad();
            }
            else
            {
                lblStatus.Text = "The authorisation code was refused.";
            }
        }

        private void startLoad()
        {
            lblStatus.Text = "Loading the library...";
            progressBar.Visible = true;
            bwLoad.RunWorkerAsync();
        }

        /// <summary>
        /// Downloads the catalogue, then loads the favourites, cleans the cache and fetches the
        /// display images. Returns the failure, logged, with GlobalClass.lc left null.
        /// </summary>
        public Exception loadLibrary(BackgroundWorker bw)
        {
            try
            {
                Dictionary<string, string> formData = new Dictionary<string, string>
                {
                    { "ClientPrefix", Settings.Default.client },
                    { "computer", Environment.MachineName + "-" + Environment.UserName }
                };
                var json = new PingASync().CanPostforResponse(GlobalClass.cataloguedownloadjsonurl, formData);
                // An empty response counts as a failed download and goes through the same catch as
                // any other error.
                if (json == "")
                {
                    throw new Exception("The library could not be downloaded, please try again later.");
                }
                GlobalClass.lc = JsonConvert.DeserializeObject<LibraryCatalogue.LibraryCatalogues>(json);
                // The time is stored as en-AU text so it parses back the same way whatever the
                // machine's culture is.
                Settings.Default.jsonlastdownload = DateTime.Now.ToString(new CultureInfo("en-AU"));
                Settings.Default.Save();

                // Favourites are loaded before Cleanup, which drops favourites whose catalogue no
                // longer has a cached document.
                GlobalClass.lc.loadFavourites();
                GlobalClass.lc.Cleanup();
                GlobalClass.lc.loadimages(bw);
                return null;
            }
            catch (Exception ex)
            {
                // A failed load leaves GlobalClass.lc null, so callers can detect failure from the
                // library as well as from the returned exception.
                GlobalClass.lc = null;
                return ex.Log();
            }
        }

        private void bwLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            // The exception, or null, becomes e.Result and is read back on the UI thread in
            // bwLoad_RunWorkerCompleted.
            e.Result = loadLibrary((BackgroundWorker)sender);
        }

        private void bwLoad_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This handler runs on the thread that started the worker, so the bar can be set
            // directly.
            progressBar.Value = e.ProgressPercentage;
        }

        private void bwLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            (e.Result as Exception)?.Display();
            // The dialog closes after a failure too; a null GlobalClass.lc afterwards marks the
            // failed load.
            Close();
        }
    }
}
