/*
 * Holds a downloaded catalogue list (categories of catalogues, favourites, status and news text)
 * and keeps local files in step with it. Favourites round-trip as JSON through application
 * settings, and cover images are fetched over HTTP into an images folder while a BackgroundWorker
 * gets progress. Cleanup first deletes local .scope files whose catalogue is gone or newer than
 * the file, then drops favourites whose catalogue or local file no longer exists. Several methods
 * read GlobalClass.lc rather than this instance, so they act on the shared catalogue object.
 */
using Newtonsoft.Json;
using Scope_Library;
using Scope_Library.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace Scope_Library.LibraryCatalogue
{
    public class LibraryCatalogues
    {
        public LibraryCatalogues()
        {
            // Both lists start empty so lookups and loops work before any data is loaded.
            Data = new List<Category>();
            Favourites = new List<Favourite>();
        }

        public string StatusCode { get; set; }
        public string StatusDesc { get; set; }
        public List<Category> Data { get; set; }

        public List<Favourite> Favourites { get; set; }

        public string NewsHTML { get; set; }



        /// <summary>
        /// Sets the flag on every catalogue in every category to the inverse of the argument, so
        /// passing true clears notEncoded everywhere.
        /// </summary>
        public void updateCatalogueEncoded(bool CatalogueEncoded)
        {
            foreach (Catalogue cat in Data.SelectMany(l => l.Catelogues))
            {
                cat.notEncoded = !CatalogueEncoded;
            }
        }


        /// <summary>
        /// Returns false only if reading or deserialising throws, and the error is logged. An empty
        /// or null setting leaves the existing list untouched and still returns true.
        /// </summary>
        public bool loadFavourites()
        {
            try
            {
                var fav = Settings.Default.Favourites;
                if (!string.IsNullOrEmpty(fav))
                {
                    // The result goes to the shared GlobalClass.lc instance, not necessarily to
                    // this object.
                    GlobalClass.lc.Favourites = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Favourite>>(fav);
                }
                return true;

            }
            catch (Exception ex)
            {
                GlobalClass.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Walks every catalogue of the shared instance and downloads only images not already on
        /// disk. Returns false if an exception escapes the loop, and stops at that point.
        /// </summary>
        public bool loadimages(BackgroundWorker bw)
        {
            try
            {
                double pos = 0;
                // Counted as a double so pos / total gives a fraction, not an integer division.
                // With no catalogues the loop never runs, so the zero total is never used as a
                // divisor.
                double total = GlobalClass.lc.Data.Sum(a => a.Catelogues.Count);



                foreach (Category category in GlobalClass.lc.Data)
                {

                    foreach (Catalogue cat in category.Catelogues)
                    {
                        if (!Directory.Exists(GlobalClass.documentLibraryImagesFolder))
                        {
                            Directory.CreateDirectory(GlobalClass.documentLibraryImagesFolder);
                        }

                        // The local name keeps the server image's base name but takes
                        // GlobalClass.documentLibraryFileType as its extension.
                        var imgFileName = Path.Combine(GlobalClass.documentLibraryImagesFolder, Path.GetFileNameWithoutExtension(cat.DisplayImage) + GlobalClass.documentLibraryFileType);
                        if (!File.Exists(imgFileName))
                        {


                            // The image has already been saved to disk by downloadimage, so the
                            // returned object is only disposed. A failed download gives null and
                            // is skipped.
                            downloadimage(cat.DisplayImage, imgFileName)?.Dispose();
                        }
                        pos++;
                        // With 3 catalogues, progress reports 33, 66 and 100.
                        bw.ReportProgress((int)((pos / total) * 100));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalClass.Log(ex);
                return false;
            }

        }
        /// <summary>
        /// Fetches cataloguepdfurl plus the server path, saves it to imgFile, and returns the
        /// image. Any failure is logged and yields null.
        /// </summary>
        public Image downloadimage(string serverimgFile, string imgFile)
        {
            try
            {
                var req = WebRequest.CreateHttp(GlobalClass.cataloguepdfurl + serverimgFile);
                req.UserAgent = GlobalClass.WebUserAgent;

                // The response is closed, so that its connection goes back for the next image.
                using (var response = req.GetResponse())
                {
                    Image img = Image.FromStream(response.GetResponseStream());

                    img.Save(imgFile);
                    return img;
                }
            }
            catch (Exception ex)
            {
                GlobalClass.Log(ex);
                return null;
            }

        }

        /// <summary>
        /// Returns a new list, so changes to it do not alter Favourites.
        /// </summary>
        public List<Favourite> ReturnFavourites(int Catalogueid)
        {
            return Favourites.Where(b => b.CatalogueId == Catalogueid).ToList();
        }
        public void DeleteFavourites(int Catalogueid)
        {
            // Replaces the list with one lacking every favourite for that id rather than removing
            // in place.
            Favourites = Favourites.Where(b => !(b.CatalogueId == Catalogueid)).ToList();
        }


        public Catalogue ReturnCatalogue(int Catalogueid)
        {
            return Data.SelectMany(l => l.Catelogues).FirstOrDefault(c => c.CatalogueId == Catalogueid);
        }
        /// <summary>
        /// Matches by substring, so the first catalogue, in category order, whose file name
        /// contains the text wins.
        /// </summary>
        public Catalogue ReturnCatalogue(string Cataloguefile)
        {
            return Data.SelectMany(l => l.Catelogues).FirstOrDefault(c => c.CatalogueFile.Contains(Cataloguefile));
        }
        public void saveFavourites()
        {
            // An empty list is stored as null, which loadFavourites skips, leaving its list empty.
            if (Favourites.Count == 0)
            {
                Settings.Default.Favourites = null;
            }
            else { Settings.Default.Favourites = Newtonsoft.Json.JsonConvert.SerializeObject(Favourites); }
            Settings.Default.Save();
        }

        /// <summary>
        /// Keeps a favourite only when its catalogue still exists and that catalogue's local file
        /// is present. On an exception the old list stays as it was.
        /// </summary>
        public void cleanupFavourites()
        {
            try
            {
                List<Favourite> newFavourites = new List<Favourite>();
                string localFile = "";
                foreach (var fav in Favourites)
                {
                    var catalogue = ReturnCatalogue(fav.CatalogueId);

                    if (catalogue != null && pdffileexists(catalogue.CatalogueFile, ref localFile))
                    {
                        newFavourites.Add(fav);
                    }
                }
                this.Favourites = newFavourites;
            }
            catch (Exception ex)
            {
                GlobalClass.Log(ex);
            }
        }
        /// <summary>
        /// Builds the local path from the server name's base name, the library file type and the
        /// library folder, and returns it through localFile even when the file is missing.
        /// </summary>
        public bool pdffileexists(string serverFilename, ref string localFile)
        {
            try
            {
                localFile = Path.GetFileNameWithoutExtension(serverFilename) + GlobalClass.documentLibraryFileType;
                localFile = Path.Combine(GlobalClass.documentLibraryFolder, localFile);
                if (File.Exists(localFile))
                {
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                GlobalClass.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Catalogue files are removed first so the favourites pass sees the folder as it stands
        /// after those deletions.
        /// </summary>
        public void Cleanup()
        {
            cleanupCatalogues();
            cleanupFavourites();
        }

        public void cleanupCatalogues()
        {
            try
            {
                if (Directory.Exists(GlobalClass.documentLibraryFolder))
                {
                    DirectoryInfo dirinfo = new DirectoryInfo(GlobalClass.documentLibraryFolder);

                    foreach (var scopeFile in dirinfo.GetFiles("*.scope"))
                    {
                        bool Deletefiles = false;
                        // "abc.scope" is looked up as "abc.pdf" through the substring match.
                        var cat = ReturnCatalogue(scopeFile.Name.Replace(".scope", ".pdf"));
                        if (cat == null)
                        {
                            Deletefiles = true;  // if null catalogue does not exist in database
                        }
                        else
                        {
                            DateTime updatedon;
                            // The date is parsed with Australian culture, so day-first text such
                            // as 03/04/2024 means 3 April. If parsing fails the file is kept.
                            if (DateTime.TryParse(cat.updatedon, new CultureInfo("en-AU"), DateTimeStyles.None, out updatedon))

                            {
                                if (scopeFile.CreationTime < updatedon)
                                {
                                    Deletefiles = true; // pdf has been update    
                                }

                            }
                        }


                        // Delete files
                        if (Deletefiles)
                        {
                            // The cover image named after the same base name is deleted together
                            // with the .scope file.
                            var imageFile = Path.Combine(GlobalClass.documentLibraryImagesFolder, Path.GetFileNameWithoutExtension(scopeFile.Name) + GlobalClass.documentLibraryFileType);

                            if (File.Exists(imageFile))
                            {
                                File.Delete(imageFile);
                            }
                            if (File.Exists(scopeFile.FullName))
                            {
                                scopeFile.Delete();
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            { GlobalClass.Log(ex); }

        }


    }
}
