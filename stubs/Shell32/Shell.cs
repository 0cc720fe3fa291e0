// Stand-in for the Shell32 COM interop (the Windows shell's folder picker; there is no COM under Mono): only the
// members the project calls. BrowseForFolder shows a FolderBrowserDialog and hands back the chosen folder.
using System;
using System.Windows.Forms;

namespace Shell32
{
    public class Shell
    {
        /// <summary>Returns the chosen folder, or null when the dialog is cancelled. Options and root are not used.</summary>
        public Folder BrowseForFolder(int Hwnd, string Title, int Options, object RootFolder)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = Title })
            {
                if (dialog.ShowDialog(Control.FromHandle(new IntPtr(Hwnd))) != DialogResult.OK)
                    return null;
                return new Folder3 { Self = new FolderItem { Path = dialog.SelectedPath } };
            }
        }
    }

    public class Folder
    {
    }

    public class Folder3 : Folder
    {
        public FolderItem Self { get; set; }
    }

    public class FolderItem
    {
        public string Path { get; set; }
    }
}
