// Stand-in for Windows Explorer and regasm, the start.
using Extension = IxmeLor.IxmeLor;

if (args[0] == "/register") { Extension.Register(typeof(Extension)); return; }
if (args[0] == "/unregister") { Extension.UnRegister(typeof(Extension)); return; }
var verb = args.FirstOrDefault(a => a.StartsWith("menuitem"));
Extension extension = new();
var menu = extension.QueryContextMenu(args.Where(a => a != verb).ToArray());
if (menu.Count == 0) Console.WriteLine("no menu");
foreach (var item in menu.Concat(menu.SelectMany(i => i.SubMenu)))
{
    Console.WriteLine($"{item.Verb}: {item.Text}{(item.Bitmap != null ? " (icon)" : "")}");
    if (item.Verb == verb && !extension.InvokeCommand(item)) Console.WriteLine("not started");
}
