/*
 * Checks the extension through the stub shell: the handler key in the current user's registry
 * gates the menu, one selected path yields a single parent item with an icon and two sub-items,
 * and each sub-item starts a tool whose folder is read from an InstallPath registry value.
 */
using System.Diagnostics;
using Xunit;
using static Microsoft.Win32.Registry;

namespace IxmeLor;

public class IxmeLorTests
{
    readonly IxmeLor extension = new();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts registered even after
    /// another one unregistered.
    /// </summary>
    public IxmeLorTests() => IxmeLor.Register(null);

    [Fact]
    public void MenuForOneFolderOnlyWhileRegistered()
    {
        var parent = Assert.Single(extension.QueryContextMenu("a"));
        Assert.NotNull(parent.Bitmap);
        Assert.Equal(new[] { "menuitem1", "menuitem2" }, parent.SubMenu.Select(i => i.Verb));
        Assert.Empty(extension.QueryContextMenu("a", "b"));
        IxmeLor.UnRegister(null);
        Assert.Empty(extension.QueryContextMenu("a"));
    }

    [Theory]
    [InlineData(0, "-normalize|my pictures|")]
    [InlineData(1, "-resize|my pictures|-nocontext|")]
    public void ItemStartsToolFromInstallPath(int index, string arguments)
    {
        var item = extension.QueryContextMenu("my pictures")[0].SubMenu[index];
        var install = CurrentUser.CreateSubKey(@"SOFTWARE\SELLAVEX\ImageResizeRotate\");
        // With InstallPath absent, InvokeCommand must report that nothing started.
        install.DeleteValue("InstallPath", false);
        Assert.False(extension.InvokeCommand(item));
        var dir = Path.GetTempPath() + Guid.NewGuid();
        var tool = Directory.CreateDirectory(dir) + "/SELLAVEXImageResizeRotate.exe";
        // The script joins its arguments with a trailing '|' each, so "-normalize" and "my
        // pictures" give "-normalize|my pictures|". It writes to a .tmp file and renames it, so
        // the .args file appears only once it is complete.
        File.WriteAllText(tool, "#!/bin/sh\nprintf '%s|' \"$@\" >$0.tmp; mv $0.tmp $0.args");
        Process.Start("chmod", "+x " + tool).WaitForExit();
        install.SetValue("InstallPath", dir);
        Assert.True(extension.InvokeCommand(item));
        // The tool runs as a separate process, so the test polls for up to nine seconds.
        SpinWait.SpinUntil(() => File.Exists(tool + ".args"), 9000);
        Assert.Equal(arguments, File.ReadAllText(tool + ".args"));
    }
}
