/*
 * Plain data types for the catalogue list: Catalogue holds the server's descriptive fields as
 * strings plus local download state, and Favourite records a page number within a catalogue
 * identified by id.
 */
using System;

namespace Scope_Library.LibraryCatalogue
{
    public class Catalogue
    {
        public int CatalogueId;
        public string Title;
        public string Version;
        public string DisplayImage;
        public string CatalogueFile;
        public string CategoryIdFk;
        public string FileSize;
        public string DisplayOrder;
        public string createdon;
        public string updatedon;
        public bool downloaded = false;
        public string LocalFile;
        public bool notEncoded = false;
    }



    public class Favourite
    {
        public int CatalogueId { get; set; }
        public string title { get; set; }
        public int pgno { get; set; }
    }
}
