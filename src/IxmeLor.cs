/*
 * Adds a folder context-menu submenu with two commands, each starting an external image program on
 * the selected folder. OnInitialize hides the menu unless a single target is selected.
 * OnGetMenuItems builds a parent item with an embedded bitmap and two verbs. OnExecuteMenuItem
 * reads the program's directory from the current user's registry and turns the clicked verb into
 * command-line arguments. Register and UnRegister run during COM registration and unregistration.
 */
using System;

using System.Reflection;
using System.Drawing;
using LogicNP.EZShellExtensions;

namespace IxmeLor
{
    /// <summary>
    /// Folder context menu extension that starts the image resize/rotate tool.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("82FF1EC1-6D12-459C-8850-E71CCBEC88AA")]
    [TargetExtension("folder", true)]
    public class IxmeLor : ContextMenuExtension
    {        
        public IxmeLor()
        {
        }

        /// <summary>
        /// More than one target returns false so no menu appears, which leaves TargetFiles[0] as
        /// the folder the verbs pass on.
        /// </summary>
        protected override bool OnInitialize()
        {
            //Only show the menu when a single folder is selected.
            if (TargetFiles.Length > 1) { return false; }
            return true;
        }

        protected override void OnGetMenuItems(GetMenuitemsEventArgs e)
        {
            // This menu item will be a submenu, which tells us where the verb
            // came from.
            ShellMenuItem parentItem = e.Menu.AddItem("SELLAVEX Image Resizer/Rotater", "parentitem", "Parent Folder");
            parentItem.HasSubMenu = true;

            // Embedded resources are named by default namespace plus file name, so this name must
            // match the project's namespace.
            System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("IxmeLor.SELLAVEX_Rotate_and_Resize.bmp");

            parentItem.SetBitmap(new Bitmap(stream));
            // The verb strings "menuitem1" and "menuitem2" must match the checks in
            // OnExecuteMenuItem; the third argument is help text.
            parentItem.SubMenu.AddItem("Normalize picture orientation in folder", "menuitem1", "Normalize orientation of pictures in a folder.");
            parentItem.SubMenu.AddItem("Resize pictures in folder", "menuitem2", "Resize pictures in folder to a new target folder.");
        }

        protected override bool OnExecuteMenuItem(ExecuteItemEventArgs e)
        {
            //Read Install path
            string installPath = "";
            // CreateSubKey opens the key or creates it if absent; without an InstallPath value,
            // nothing is launched and false is returned.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\SELLAVEX\\ImageResizeRotate\\");
            if (key.GetValue("InstallPath") != null)
            {
                installPath = (string)key.GetValue("InstallPath");
            }
            else
            {
                //Not found, don't call EXE
                return false;
            }


            if (e.MenuItem.Verb == "menuitem1")
            {
                //Normalize
                System.Diagnostics.Process.Start(installPath + "\\SELLAVEXImageResizeRotate.exe", "\"-normalize\" \"" + TargetFiles[0] + "\"");
                return true;
            }


            if (e.MenuItem.Verb == "menuitem2")
            {
                //Resize
                System.Diagnostics.Process.Start(installPath + "\\SELLAVEXImageResizeRotate.exe", "\"-resize\" \"" + TargetFiles[0] + "\" \"-nocontext\"");
                return true;
            }

            // An unrecognised verb returns false, reporting the command as not handled.
            return false;
        }        

        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void Register(Type t)
        {
            // The Type argument is ignored; this class is always the one registered.
            RegisterExtension(typeof(IxmeLor));
        }

        [System.Runtime.InteropServices.ComUnregisterFunction]
        public static void UnRegister(Type t)
        {
            UnRegisterExtension(typeof(IxmeLor));
        }
    }
}
