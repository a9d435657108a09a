/*
 * End-to-end start-up tests against the stub server. They cover the Loading dialog asking for a
 * code and refusing one, and loadLibrary filling GlobalClass.lc and the image cache. They also
 * cover the Library form building its tree from that data. The stub lists categories and
 * catalogues sorted by name, taken from the folders and files each test adds.
 */
using Scope_Library.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Scope_Library.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingWithoutStoredCodeAsksForOneAndRefusesAnEmptyCode()
        {
            using (new CatalogueServer())
            using (var loading = new Loading())
            {
                // With an empty stored code, the Shown handler shows the code box instead of
                // starting a load.
                Settings.Default.authcode = "";
                loading.Show();
                // DoEvents lets the pending Shown event run before the controls are checked.
                Application.DoEvents();

                // Controls are found by name because the designer fields of Loading are private.
                var code = loading.Controls.Find("txtAuthcode", true)[0];
                Assert.True(code.Visible);
                ((Button)loading.Controls.Find("btnAuthorise", true)[0]).PerformClick();
                Assert.True(code.Visible);
                Assert.Equal("The authorisation code was refused.", loading.Controls.Find("lblStatus", true)[0].Text);
                Assert.Null(GlobalClass.lc);
            }
        }

        [Fact]
        public void LoadFillsTheLibraryFromTheServerAndCachesItsImages()
        {
            using (var server = new CatalogueServer())
            {
                server.Add("Doors/Shaker");
                server.Add("Benchtops/Laminate");
                server.Add("Benchtops/Stone");
                var progress = new List<int>();
                var bw = new BackgroundWorker { WorkerReportsProgress = true };
                bw.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);

                // loadLibrary is called directly on the test thread with its own worker, so no
                // form needs to be shown; a null result means success.
                Assert.Null(new Loading().loadLibrary(bw));

                // Categories come back sorted, Benchtops before Doors, even though Doors was added
                // first.
                Assert.Equal(new[] { "Benchtops", "Doors" }, GlobalClass.lc.Data.Select(c => c.CategoryTitle));
                Assert.Equal(new[] { "Laminate", "Stone" }, GlobalClass.lc.Data[0].Catelogues.Select(c => c.Title));
                // The stored download time parses back with the same en-AU culture and is less
                // than a minute old.
                Assert.True(DateTime.Now - DateTime.Parse(Settings.Default.jsonlastdownload, new CultureInfo("en-AU")) < TimeSpan.FromMinutes(1));
                // There is one cached image per catalogue, each saved under its stem with .scope.
                Assert.Equal(new[] { "Laminate.scope", "Shaker.scope", "Stone.scope" }, Directory.GetFiles(GlobalClass.documentLibraryImagesFolder).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(100, progress.Last());
            }
            // With no server the load fails, and leaves no library.
            Assert.NotNull(new Loading().loadLibrary(new BackgroundWorker { WorkerReportsProgress = true }));
            Assert.Null(GlobalClass.lc);
        }

        [Fact]
        public void LibraryShowsEachCategoryWithItsCatalogues()
        {
            using (var server = new CatalogueServer())
            {
                server.Add("Doors/Shaker");
                // Laminate has no image, so its node keeps an empty ImageKey, while Shaker's key
                // must be found in the tree's image list.
                server.Add("Benchtops/Laminate", image: false);
                Assert.Null(new Loading().loadLibrary(new BackgroundWorker { WorkerReportsProgress = true }));

                using (var library = new Library())
                {
                    library.Show();
                    var tree = (TreeView)library.Controls.Find("treeLibrary", true)[0];
                    Assert.Equal(new[] { "Benchtops", "Doors" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal("Laminate", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                    Assert.Equal("", tree.Nodes[0].Nodes[0].ImageKey);
                    Assert.Equal("Shaker", tree.Nodes[1].Nodes.Cast<TreeNode>().Single().Text);
                    Assert.True(tree.ImageList.Images.ContainsKey(tree.Nodes[1].Nodes[0].ImageKey));
                }
            }
        }
    }
}
