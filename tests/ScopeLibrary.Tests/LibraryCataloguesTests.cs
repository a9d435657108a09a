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
        public void UpdateCatalogueEncodedMarksEveryCatalogue()
        {
            var lc = TwoCategories();
            lc.updateCatalogueEncoded(false);
            Assert.All(lc.Data.SelectMany(c => c.Catelogues), c => Assert.True(c.notEncoded));
            lc.updateCatalogueEncoded(true);
            Assert.All(lc.Data.SelectMany(c => c.Catelogues), c => Assert.False(c.notEncoded));
        }
    }
}
