/*
 * Builds a tree from the catalogue already loaded into GlobalClass.lc: one top node per category
 * with a child node per catalogue, each child showing its cached display image when that file
 * exists, and then expands every node. GlobalClass.lc must be loaded before this form is created,
 * because the constructor reads its Data directly.
 */
using Scope_Library.LibraryCatalogue;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Scope_Library
{
    public partial class Library : Form
    {
        public Library()
        {
            InitializeComponent();
            this.Text = GlobalClass.ApplicationTitle;

            foreach (Category category in GlobalClass.lc.Data)
            {
                TreeNode categoryNode = treeLibrary.Nodes.Add(category.CategoryTitle);
                foreach (Catalogue cat in category.Catelogues)
                {
                    TreeNode catalogueNode = categoryNode.Nodes.Add(cat.Title);
                    // The display image that loadimages cached; a missing one leaves the node without.
                    var imgFileName = Path.Combine(GlobalClass.documentLibraryImagesFolder, Path.GetFileNameWithoutExtension(cat.DisplayImage) + GlobalClass.documentLibraryFileType);
                    if (File.Exists(imgFileName))
                    {
                        // The full image path is both the key in imageList and the node's image
                        // key, so each node finds its picture by that same string.
                        imageList.Images.Add(imgFileName, Image.FromFile(imgFileName));
                        catalogueNode.ImageKey = imgFileName;
                        catalogueNode.SelectedImageKey = imgFileName;
                    }
                }
            }
            treeLibrary.ExpandAll();
        }
    }
}
