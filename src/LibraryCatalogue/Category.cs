/*
 * Groups catalogues under a category id and title; the constructor creates an empty list, so
 * Catelogues is never null on a new instance.
 */
using System.Collections.Generic;

namespace Scope_Library.LibraryCatalogue
{
    public class Category
    {
        public int CategoryId { get; set; }
        public string CategoryTitle { get; set; }
        public List<Catalogue> Catelogues { get; set; }
        public Category()
        {
            Catelogues = new List<Catalogue>();
        }
    }
}
