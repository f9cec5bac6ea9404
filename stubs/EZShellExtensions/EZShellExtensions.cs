// Stand-in for LogicNP EZShellExtensions, with the two calls Explorer makes.
using System.Drawing;
using System.Reflection;
using static Microsoft.Win32.Registry;

namespace LogicNP.EZShellExtensions;

public class TargetExtensionAttribute(string extension, bool register) : Attribute { public string Extension = extension; }

public class GetMenuitemsEventArgs { public ShellMenu Menu; }

public class ExecuteItemEventArgs { public ShellMenuItem MenuItem; }

public class ShellMenu : List<ShellMenuItem>
{
    /// <summary>
    /// This stub ignores helpString; the library uses it as the item's help text.
    /// </summary>
    public ShellMenuItem AddItem(string text, string verb, string helpString) { Add(new() { Text = text, Verb = verb }); return this[Count - 1]; }
}

public class ShellMenuItem
{
    public string Text, Verb;
    public bool HasSubMenu;
    public ShellMenu SubMenu = new();
    public Bitmap Bitmap;
    public void SetBitmap(Bitmap bitmap) => Bitmap = bitmap;
}

public abstract class ContextMenuExtension
{
    protected string[] TargetFiles;
    protected abstract bool OnInitialize();
    protected abstract void OnGetMenuItems(GetMenuitemsEventArgs e);
    protected abstract bool OnExecuteMenuItem(ExecuteItemEventArgs e);

    static string HandlerKey(Type t) => $@"Software\Classes\{t.GetCustomAttribute<TargetExtensionAttribute>().Extension}\shellex\ContextMenuHandlers\{t.Name}";
    public static void RegisterExtension(Type t) => CurrentUser.CreateSubKey(HandlerKey(t));
    public static void UnRegisterExtension(Type t) => CurrentUser.DeleteSubKeyTree(HandlerKey(t), false);

    public ShellMenu QueryContextMenu(params string[] paths)
    {
        TargetFiles = paths;
        ShellMenu menu = new();
        if (CurrentUser.OpenSubKey(HandlerKey(GetType())) != null && OnInitialize()) OnGetMenuItems(new() { Menu = menu });
        return menu;
    }

    public bool InvokeCommand(ShellMenuItem item) => OnExecuteMenuItem(new() { MenuItem = item });
}
