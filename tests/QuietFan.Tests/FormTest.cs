/*
 * Base for tests that drive QuietFanForm. The constructor sends Console output into a StringWriter
 * so that WmiCalls can pick out, in order, the lines naming the WMI class, and Dispose puts the
 * real console back and closes the form. Get and Invoke reach non-public fields and handlers by
 * name through reflection, so renaming a control field or handler in the form breaks these tests
 * only when they run.
 */
using Microsoft.Win32;
using QuietFan;
using QuietFan.Resources;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Each test starts QuietFanForm as Program does and reads the WMI stand-in's lines from standard output.
public abstract class FormTest : IDisposable
{
    /// <summary>
    /// Saved so that Dispose can restore the real console once the test ends.
    /// </summary>
    private readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter console = new StringWriter();
    protected QuietFanForm form;

    protected FormTest()
    {
        Console.SetOut(console);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        // A test may already have closed the form, and closing a shown form disposes it.
        if (form != null && !form.IsDisposed)
        {
            form.Close();
            form.Dispose();
        }
    }

    protected void Start(int storedStatus)
    {
        // The status is stored before the form is constructed, because the tests expect its
        // startup call to carry the stored value.
        Utility.storeFanlessStatusinRegistry(storedStatus);
        form = new QuietFanForm();
        // Application.Run shows it first: Load and Shown hide it
        form.Show();
        // Handles pending window messages so that Load and Shown have run before any assertion.
        Application.DoEvents();
    }

    protected string[] WmiCalls()
    {
        // Trimming removes the carriage return that follows each line on Windows before the prefix
        // is checked.
        return console.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("BriveriaAtkWmi_WMNB.")).ToArray();
    }

    protected static string Call(int status)
    {
        return "BriveriaAtkWmi_WMNB.SetFanlessMode(Fanless=" + status + ")";
    }

    protected T Get<T>(string field)
    {
        // An unknown field name makes GetField return null, and this line then throws
        // NullReferenceException; a wrong T makes the cast throw.
        return (T)typeof(QuietFanForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    protected void Invoke(string method, params object[] args)
    {
        // An exception thrown inside the handler reaches the caller wrapped in
        // TargetInvocationException.
        typeof(QuietFanForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, args);
    }

    protected void TrayClick(MouseButtons button = MouseButtons.Left)
    {
        // Passes a null sender and a single click at 0,0, the way the tray's MouseDown event would
        // arrive.
        Invoke("notifyIcon_MouseDown", null, new MouseEventArgs(button, 1, 0, 0, 0));
    }

    private const string explorerKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer";

    // HKCU's EnableAutoTray; null when absent
    protected static object EnableAutoTray
    {
        get
        {
            // CreateSubKey creates the key if it is missing, so the key here is never null.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(explorerKey))
            {
                return key.GetValue("EnableAutoTray");
            }
        }
        set
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(explorerKey))
            {
                if (value == null)
                {
                    key.DeleteValue("EnableAutoTray", false);
                }
                else
                {
                    key.SetValue("EnableAutoTray", value, RegistryValueKind.DWord);
                }
            }
        }
    }

    // texts, colours, pictures, tray text and check marks of one mode
    protected void AssertShows(bool quiet)
    {
        Assert.Equal(quiet ? Resource1.modelabelON : Resource1.modelabelOFF, Get<Label>("modelabel").Text);
        Assert.Equal(quiet ? Resource1.contentlabelON : Resource1.contentlabelOFF, Get<Label>("contentlabel").Text);
        Assert.Equal(quiet ? Resource1.modelabelON : Resource1.modelabelOFF, Get<NotifyIcon>("notifyIcon").Text);
        Button button = Get<Button>("quietmodebutton");
        Assert.Equal(quiet ? Resource1.buttonON : Resource1.buttonOFF, button.Text);
        // The colours are compared as full ARGB values, including the alpha of 230.
        Assert.Equal(quiet ? Color.FromArgb(230, 0, 120, 215) : Color.FromArgb(230, 94, 85, 85), button.BackColor);
        Bitmap expected = quiet ? QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_60 : QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_60;
        // The picture box holds a different Bitmap object, so only the top-left pixel is compared
        // with the expected resource.
        Assert.Equal(expected.GetPixel(0, 0), ((Bitmap)Get<PictureBox>("iconpictureBox").Image).GetPixel(0, 0));
        // The two check marks are always opposite: Enable is checked in normal mode and Disable in
        // quiet mode.
        Assert.Equal(!quiet, Get<MenuItem>("menuItemEnableFan").Checked);
        Assert.Equal(quiet, Get<MenuItem>("menuItemDisableFan").Checked);
    }
}
