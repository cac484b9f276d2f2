#region Using Directives

using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;

#endregion

namespace Alleza.Nup {
    // This example shows how to create a UI type editor using the 
    // OpenFileDialog class so you can select specific types of files.
    //
    // To test this editor, compile the example and add a reference
    // to the System.Drawing.Design.UI namespace:
    //
    // using Alleza.Nup;
    //
    // open a C# project, and add attribute to a property definition
    // e.g.(with these lines added to the header file:
    //   [Category("Image")]
    //   [Description("Select Image file to program.")]
    //   [Editor(typeof(FilteredFileNameEditor), typeof(UITypeEditor))]
    //   string ImageFile {get; set;}

    // This editor shows a modal FileDialog, so we can override
    // EditValue and just return the value of whatever
    // FilteredFileNameEditor (our specialized FileDialog) returns.

    // Note: By default the FileDialog opens in Visual Studio 
    // .NET's installation directory (i.e., in \devenv.exe).
    // If you use PropertyGrid in a non-Visual Studio application, 
    // FilteredFileNameEditor (our specialized FileDialog) will open 
    // in that application's directory.

    #region FilteredFileNameEditor

    // Set the interitance to System.Windows.Forms.Design.FileNameEditor
    // when to allow subclassing

    internal class FilteredFileNameEditor : FileNameEditor
    {
        /// <summary>
        /// The first filter entry is the combined one, so hex, bbi, bb and xml files are all listed
        /// when the dialog opens.
        /// </summary>
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            // Set the file dialog to filter for graphics files in PLGroup.
            openFileDialog.Filter =
                "All Support Files |*.hex;*.bbi;*.bb;*.xml|" +
                "Intel hex(*.hex)|*.hex|" +
                "Microtek(*.bbi)|*.bbi|" + 
                "Image bundle(*.bb)|*.bb|" +
                "XML config(*.xml)|*.xml|" +
                "Any files(*.*)|*.*";
            // Set focus filename, uses "child name";
            if (Directory.Exists(Globals.Instance.PLGroup) != false)
                openFileDialog.InitialDirectory = Globals.Instance.PLGroup;
            else
                openFileDialog.InitialDirectory = Application.StartupPath;

            // Suggests the first model image found, trying .hex, then .bbi, then .bb. The .xml
            // type is never suggested. If none exists, the file name is left as the dialog set it.
            if (File.Exists(Globals.Instance.PLGroup + "\\" + Globals.Instance.model + ".hex") != false)
                openFileDialog.FileName = Globals.Instance.model + ".hex";
            else if (File.Exists(Globals.Instance.PLGroup + "\\" + Globals.Instance.model + ".bbi") != false)
                openFileDialog.FileName = Globals.Instance.model + ".bbi";
            else if (File.Exists(Globals.Instance.PLGroup + "\\" + Globals.Instance.model + ".bb") != false)
                openFileDialog.FileName = Globals.Instance.model + ".bb";
        }
    }

    #endregion

}
