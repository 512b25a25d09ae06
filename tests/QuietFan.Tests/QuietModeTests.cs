/*
 * Checks how the form switches quiet mode through the button, the tray menu and the exit item, and
 * when it applies the stored status again. Each test compares the WMI calls captured from the
 * console in order; the first one is always the startup call with the status that Start stored.
 * Parallel runs are turned off because every test shares Console.Out, the HKCU values and the temp
 * trace file.
 */
using Microsoft.Win32;
using QuietFan;
using QuietFan.Resources;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class QuietModeTests : FormTest
{
    [Fact]
    public void StartAppliesTheStoredStatusAndShowsItInTheTray()
    {
        // Setting 1 first lets the test tell the form's override of 0 apart from the value put
        // back on close.
        EnableAutoTray = 1;

        Start(1);

        Assert.Equal(new[] { Call(1) }, WmiCalls());
        AssertShows(true);
        NotifyIcon icon = Get<NotifyIcon>("notifyIcon");
        Assert.True(icon.Visible);
        Assert.Equal(Resource1.modelabelON, icon.BalloonTipTitle);
        Assert.Equal(Resource1.contentlabelON, icon.BalloonTipText);
        Assert.False(form.Visible);
        Assert.Equal(0, EnableAutoTray);

        form.Close();
        Assert.Equal(1, EnableAutoTray);
    }

    [Fact]
    public void StatusIsOffWhenNoneWasStored()
    {
        // Passing false means no error if the key is already absent.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Briveria\QuietFan", false);

        Assert.Equal(0, Utility.getFanlessStatusinRegistry());
    }

    [Fact]
    public void ButtonSwitchesQuietModeOnAndOff()
    {
        Start(0);
        Button button = Get<Button>("quietmodebutton");
        // The icon is captured before the click so that its disposal can be checked afterwards.
        Icon offIcon = Get<NotifyIcon>("notifyIcon").Icon;

        Invoke("quietmodebutton_click", button, EventArgs.Empty);
        // Call(0) comes from startup and Call(1) from the click.
        Assert.Equal(new[] { Call(0), Call(1) }, WmiCalls());
        Assert.Equal(1, Utility.getFanlessStatusinRegistry());
        AssertShows(true);
        // the tray icon it replaced is released
        Assert.Throws<ObjectDisposedException>(() => offIcon.ToBitmap());

        Invoke("quietmodebutton_click", button, EventArgs.Empty);
        Assert.Equal(new[] { Call(0), Call(1), Call(0) }, WmiCalls());
        Assert.Equal(0, Utility.getFanlessStatusinRegistry());
        AssertShows(false);
    }

    [Fact]
    public void TrayMenuItemsSetTheirModeWhateverItWas()
    {
        Start(0);
        Menu.MenuItemCollection items = Get<NotifyIcon>("notifyIcon").ContextMenu.MenuItems;

        // Clicking the same item twice sends Call(1) twice, because a menu item sets its mode and
        // does not toggle it.
        items[1].PerformClick();
        items[1].PerformClick();
        Assert.Equal(1, Utility.getFanlessStatusinRegistry());
        AssertShows(true);

        items[0].PerformClick();
        Assert.Equal(new[] { Call(0), Call(1), Call(1), Call(0) }, WmiCalls());
        Assert.Equal(0, Utility.getFanlessStatusinRegistry());
        AssertShows(false);

        // the popup's button follows what the menu set
        Invoke("quietmodebutton_click", Get<Button>("quietmodebutton"), EventArgs.Empty);
        AssertShows(true);
    }

    [Fact]
    public void ExitTurnsQuietModeOffRemovesTheIconAndEndsTheProgram()
    {
        EnableAutoTray = null;
        Start(1);
        MenuItem exit = Get<NotifyIcon>("notifyIcon").ContextMenu.MenuItems[2];

        // BeginInvoke queues the click until Application.Run starts pumping; the exit path has to
        // end that loop, or Run would not return.
        form.BeginInvoke(new MethodInvoker(exit.PerformClick));
        Application.Run(form);

        Assert.Equal(new[] { Call(1), Call(0) }, WmiCalls());
        Assert.Equal(0, Utility.getFanlessStatusinRegistry());
        Assert.Null(Get<NotifyIcon>("notifyIcon"));
        // EnableAutoTray was absent before the start, so on exit it is deleted rather than
        // written.
        Assert.Null(EnableAutoTray);
    }

    [Fact]
    public void StoredStatusIsAppliedAgainAfterResumeDisplayOnAndUnlock()
    {
        Start(0);
        // Storing 1 after startup, which sent 0, shows that later calls read the registry again.
        Utility.storeFanlessStatusinRegistry(1);

        // Suspend sends nothing; only Resume applies the stored status.
        Invoke("OnPowerModeChanged", null, new PowerModeChangedEventArgs(PowerModes.Suspend));
        Invoke("OnPowerModeChanged", null, new PowerModeChangedEventArgs(PowerModes.Resume));
        Assert.Equal(new[] { Call(0), Call(1) }, WmiCalls());

        // Only the last of these three display states is expected to send a call.
        DisplayState(0);
        DisplayState(2);
        DisplayState(1);
        Assert.Equal(new[] { Call(0), Call(1), Call(1) }, WmiCalls());

        Invoke("SystemEvents_SessionSwitch", null, new SessionSwitchEventArgs(SessionSwitchReason.SessionUnlock));
        Assert.Equal(new[] { Call(0), Call(1), Call(1), Call(1) }, WmiCalls());
    }

    // WM_POWERBROADCAST as Windows sends it for GUID_CONSOLE_DISPLAY_STATE
    private void DisplayState(byte data)
    {
        // DataLength says 4 while the struct carries only the first payload byte, which is all the
        // form reads.
        Utility.POWERBROADCAST_SETTING setting = new Utility.POWERBROADCAST_SETTING { GuidID = Utility.GUID_CONSOLE_DISPLAY_STATE, DataLength = 4, Data = data };
        IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(setting));
        try
        {
            // false is passed because the block is freshly allocated and holds no old structure to
            // release.
            Marshal.StructureToPtr(setting, lParam, false);
            Invoke("WndProc", Message.Create(form.Handle, Utility.WM_POWERBROADCAST, (IntPtr)Utility.PBT_POWERSETTINGCHANGE, lParam));
        }
        finally
        {
            // The block is freed in finally, so it is released even if WndProc throws.
            Marshal.FreeHGlobal(lParam);
        }
    }
}
