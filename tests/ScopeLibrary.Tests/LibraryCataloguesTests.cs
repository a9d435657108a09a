/*
 * Tests of LibraryCatalogues built by hand: lookup by id or file name, the encoded flag,
 * favourites kept in settings, cache cleanup, and image download with progress reporting.
 * TwoCategories gives ids 1 to 3 across two categories with files Doors/Shaker.pdf,
 * Benchtops/Stone.pdf and Benchtops/Laminate.pdf. The cleanup test matches these files by stem
 * against cached .scope files.
 */
using Scope_Library.LibraryCatalogue;
using Scope_Library.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Scope_Library.Tests
{
    public class LibraryCataloguesTests
    {
        private static LibraryCatalogues TwoCategories()
        {
            var lc = new LibraryCatalogues();
            lc.Data.Add(new Category { Catelogues = { new Catalogue { CatalogueId = 1, CatalogueFile = "Doors/Shaker.pdf" } } });
            lc.Data.Add(new Category { Catelogues = { new Catalogue { CatalogueId = 2, CatalogueFile = "Benchtops/Stone.pdf" }, new Catalogue { CatalogueId = 3, CatalogueFile = "Benchtops/Laminate.pdf" } } });
            return lc;
        }

        [Fact]
        public void ReturnCatalogueFindsByIdAndByFileNameElseNull()
        {
            var lc = TwoCategories();
            Assert.Equal("Benchtops/Stone.pdf", lc.ReturnCatalogue(2).CatalogueFile);
            // Lookup by name matches the bare Laminate.pdf against the stored path
            // Benchtops/Laminate.pdf.
            Assert.Equal(3, lc.ReturnCatalogue("Laminate.pdf").CatalogueId);
            // An unknown id or file name gives null rather than an exception.
            Assert.Null(lc.ReturnCatalogue(4));
            Assert.Null(lc.ReturnCatalogue("Oak.pdf"));
        }

        [Fact]
        public void UpdateCatalogueEncodedMarksEveryCatalogue()
        {
            var lc = TwoCategories();
            // The flag is stored inverted: passing false sets notEncoded to true on every
            // catalogue in every category.
            lc.updateCatalogueEncoded(false);
            Assert.All(lc.Data.SelectMany(c => c.Catelogues), c => Assert.True(c.notEncoded));
            lc.updateCatalogueEncoded(true);
            Assert.All(lc.Data.SelectMany(c => c.Catelogues), c => Assert.False(c.notEncoded));
        }

        [Fact]
        public void FavouritesComeBackThroughSettingsAndAnEmptyListIsStoredAsNull()
        {
            TestFolders.Use();
            var lc = GlobalClass.lc = new LibraryCatalogues();
            lc.Favourites.Add(new Favourite { CatalogueId = 1, title = "Shaker", pgno = 3 });
            lc.saveFavourites();
            // The list is replaced before loading, so the single favourite can only come back
            // through Settings.Default.Favourites.
            lc.Favourites = new List<Favourite>();
            Assert.True(lc.loadFavourites());
            Assert.Equal(3, Assert.Single(lc.Favourites).pgno);

            var current = lc.Favourites;
            lc.Favourites = new List<Favourite>();
            // Saving an empty list stores null; loading from null then keeps the current list
            // object and still returns true.
            lc.saveFavourites();
            Assert.Null(Settings.Default.Favourites);
            lc.Favourites = current;
            Assert.True(lc.loadFavourites());
            Assert.Same(current, lc.Favourites);
        }

        [Fact]
        public void ReturnAndDeleteFavouritesActOnEveryFavouriteOfOneCatalogue()
        {
            var lc = new LibraryCatalogues();
            lc.Favourites.Add(new Favourite { CatalogueId = 1, pgno = 1 });
            lc.Favourites.Add(new Favourite { CatalogueId = 2, pgno = 1 });
            lc.Favourites.Add(new Favourite { CatalogueId = 1, pgno = 5 });
            // Both favourites of catalogue 1 come back in list order, page 1 and then page 5.
            Assert.Equal(new[] { 1, 5 }, lc.ReturnFavourites(1).Select(f => f.pgno));
            lc.DeleteFavourites(1);
            Assert.Equal(2, Assert.Single(lc.Favourites).CatalogueId);
        }

        [Fact]
        public void CleanupDeletesUnknownAndStaleDocumentsWithTheirImagesThenDropsUncachedFavourites()
        {
            TestFolders.Use();
            var lc = TwoCategories();
            var enAU = new CultureInfo("en-AU");
            // Shaker is dated yesterday and is kept by Cleanup, while Stone is dated tomorrow and
            // is removed as stale; the dates are en-AU text like the catalogue data.
            lc.ReturnCatalogue(1).updatedon = DateTime.Now.AddDays(-1).ToString(enAU);
            lc.ReturnCatalogue(2).updatedon = DateTime.Now.AddDays(1).ToString(enAU);
            Directory.CreateDirectory(GlobalClass.documentLibraryFolder);
            foreach (var stem in new[] { "Shaker", "Stone", "Oak" })
            {
                File.WriteAllText(Path.Combine(GlobalClass.documentLibraryFolder, stem + ".scope"), "");
                // Each stem is cached in both folders, so the test also shows that an image is
                // deleted together with its document and Oak, which matches no catalogue, goes
                // from both.
                File.WriteAllText(Path.Combine(GlobalClass.documentLibraryImagesFolder, stem + ".scope"), "");
            }
            foreach (var id in new[] { 1, 2, 3, 4 })
            {
                // Only id 1 still has a cached document after cleanup: id 2's document is deleted,
                // id 3 never had one, and id 4 is no catalogue.
                lc.Favourites.Add(new Favourite { CatalogueId = id });
            }

            lc.Cleanup();

            Assert.Equal(new[] { "Shaker.scope" }, Directory.GetFiles(GlobalClass.documentLibraryFolder).Select(Path.GetFileName));
            Assert.Equal(new[] { "Shaker.scope" }, Directory.GetFiles(GlobalClass.documentLibraryImagesFolder).Select(Path.GetFileName));
            Assert.Equal(1, Assert.Single(lc.Favourites).CatalogueId);
        }

        [Fact]
        public void LoadImagesSavesServedImagesAndCarriesOnPastMissingOnes()
        {
            using (var server = new CatalogueServer())
            {
                server.Add("Doors/Shaker");
                var lc = GlobalClass.lc = new LibraryCatalogues();
                // The server has Shaker's image but not Oak's; the Oak failure is logged with a
                // 404 and the loop carries on.
                lc.Data.Add(new Category { Catelogues = { new Catalogue { DisplayImage = "Doors/Oak.png" }, new Catalogue { DisplayImage = "Doors/Shaker.png" } } });
                var progress = new List<int>();
                var bw = new BackgroundWorker { WorkerReportsProgress = true };
                bw.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);

                // loadimages returns true even though one of the two images failed.
                Assert.True(lc.loadimages(bw));

                // The downloaded image is saved under its stem with the .scope file type instead
                // of .png.
                Assert.Equal(new[] { "Shaker.scope" }, Directory.GetFiles(GlobalClass.documentLibraryImagesFolder).Select(Path.GetFileName));
                Assert.Contains("404", TestFolders.LogText());
                // Progress is reported after each catalogue as a share of two: 1 of 2 gives 50 and
                // 2 of 2 gives 100.
                Assert.Equal(new[] { 50, 100 }, progress);
            }
        }
    }
}
