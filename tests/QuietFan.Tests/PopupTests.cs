/*
 * Checks the popup's position for the TASKBAR environment value and its size and fonts for the DPI
 * value, which default to "bottom" and 96. Expected sizes and positions are the 96 DPI numbers
 * multiplied by dpiscale and truncated to int, just as the form's own layout is expected to be.
 * The click tests call MouseHookProc directly and set Cursor.Position themselves, so the hook's
 * hiding logic runs without a real global hook. The second-start test holds the program's named
 * mutex while it runs the entry point again, then sends MSG_SHOW by hand.
 */
using QuietFan;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The popup's position and layout follow stubs/desktop.sh's TASKBAR and DPI (tests/run runs them for each).
public class PopupTests : FormTest
{
    private static readonly string taskbar = Environment.GetEnvironmentVariable("TASKBAR") ?? "bottom";
    /// <summary>
    /// int.Parse throws if DPI is not a number; DPI=120 gives a scale of 1.25.
    /// </summary>
    private static readonly float dpiscale = int.Parse(Environment.GetEnvironmentVariable("DPI") ?? "96") / 96f;

    /// <summary>
    /// The cursor is placed here for every click the tests count as a click on the tray icon.
    /// </summary>
    private static readonly Point trayPoint = new Point(5, 5);

    [Fact]
    public void PopupOpensBesideTheTaskbarOnLeftClick()
    {
        Start(1);

        // Only the left button opens the popup; a right click leaves it hidden.
        TrayClick(MouseButtons.Right);
        Assert.False(form.Visible);

        TrayClick();
        Assert.True(form.Visible);
        AssertShows(true);
        Point expected;
        switch (taskbar)
        {
            case "top":
                expected = new Point(1280 - form.Width, 40);
                break;
            case "left":
                expected = new Point(40, 800 - 40 - form.Height);
                break;
            case "right":
                expected = new Point(1240 - form.Width, 800 - 40 - form.Height);
                break;
            // With a 372 by 192 form, the bottom case expects x = 1280 - 372 = 908 and y = 760 -
            // 192 = 568.
            default:
                expected = new Point(1280 - form.Width, 760 - form.Height);
                break;
        }
        Assert.Equal(expected, form.Location);
    }

    [Fact]
    public void PopupIsLaidOutAgainForTheDpiWhenDisplaySettingsChange()
    {
        Start(0);
        // The size and button position are spoiled first, so the assertions can only pass if the
        // handler really lays the popup out again.
        form.Size = new Size(10, 10);
        Get<Button>("quietmodebutton").Location = Point.Empty;
        Font[] fonts = { Get<Button>("quietmodebutton").Font, Get<Label>("modelabel").Font, Get<Label>("contentlabel").Font };

        Invoke("SystemEvents_DisplaySettingsChanged", null, EventArgs.Empty);

        // At DPI 120 this expects 372 * 1.25 = 465 by 192 * 1.25 = 240.
        Assert.Equal(Scaled(372, 192), form.Size);
        AssertLayout("quietmodebutton", 14, 115, 105, 65, 10);
        AssertLayout("modelabel", 129, 14, 227, 50, 18);
        AssertLayout("iconpictureBox", 32, 32, 60, 60, 0);
        AssertLayout("contentlabel", 132, 76, 226, 100, 14);
        // the fonts it replaced are released
        Assert.All(fonts, font => Assert.Throws<ArgumentException>(() => font.GetHeight()));
    }

    private Size Scaled(int width, int height)
    {
        // The cast truncates: at DPI 120, 105 * 1.25 = 131.25 becomes 131.
        return new Size((int)(width * dpiscale), (int)(height * dpiscale));
    }

    private void AssertLayout(string control, int x, int y, int width, int height, float fontsize)
    {
        Control c = Get<Control>(control);
        Assert.Equal(new Rectangle(new Point((int)(x * dpiscale), (int)(y * dpiscale)), Scaled(width, height)), c.Bounds);
        // A fontsize of 0 skips the font check, for controls such as the picture box.
        if (fontsize > 0)
        {
            Assert.Equal(fontsize * dpiscale, c.Font.Size);
        }
    }

    [Fact]
    public void ClickOutsideHidesThePopupAndTheTrayClickThatHidItDoesNotReopenIt()
    {
        Start(0);
        Cursor.Position = trayPoint;
        TrayClick();

        Cursor.Position = new Point(form.Left + 10, form.Top + 10);
        // Calls the hook procedure directly with a left-button-down message, as the low-level
        // mouse hook would.
        form.MouseHookProc(0, (IntPtr)Utility.WM_LBUTTONDOWN, IntPtr.Zero);
        Assert.True(form.Visible);

        // a click on the tray icon: the hook sees it first
        Cursor.Position = trayPoint;
        // The hook hides the popup before the tray's own MouseDown handler runs, and the tray
        // click that follows must not reopen it.
        form.MouseHookProc(0, (IntPtr)Utility.WM_LBUTTONDOWN, IntPtr.Zero);
        Assert.False(form.Visible);
        TrayClick();
        Assert.False(form.Visible);

        // the next one opens it; a click elsewhere hides it and the tray opens it again
        TrayClick();
        Assert.True(form.Visible);
        Cursor.Position = new Point(200, 200);
        form.MouseHookProc(0, (IntPtr)Utility.WM_LBUTTONDOWN, IntPtr.Zero);
        Assert.False(form.Visible);
        Cursor.Position = trayPoint;
        TrayClick();
        Assert.True(form.Visible);
    }

    [Fact]
    public void SecondStartShowsTheRunningPopup()
    {
        Start(0);
        // a second QuietFan's message loop would run this and end
        bool starting = true, secondRan = false;
        // The queued delegate runs only while starting is true and a message loop pumps this
        // thread; a second instance that ran its own loop would set secondRan.
        form.BeginInvoke(new MethodInvoker(() => { if (starting) { secondRan = true; Application.ExitThread(); } }));

        // Holding the mutex with initiallyOwned true makes the entry point behave as a second
        // start of the program.
        using (Mutex running = new Mutex(true, Program.SingleInstanceMutexName))
        {
            // The entry point is expected to return without opening another popup or running a
            // message loop.
            typeof(QuietFanForm).Assembly.EntryPoint.Invoke(null, null);
        }
        starting = false;

        Assert.False(secondRan);
        Assert.False(form.Visible);

        // WndProc is protected, so it is reached through the reflection helper, as a message sent
        // from another process would be.
        Invoke("WndProc", Message.Create(form.Handle, Utility.MSG_SHOW, IntPtr.Zero, IntPtr.Zero));

        Assert.True(form.Visible);
    }

    [Fact]
    public void ButtonShowsItsBorderWhileThePointerIsOverIt()
    {
        Start(0);
        Button button = Get<Button>("quietmodebutton");

        Invoke("quietmodebutton_mouseEnter", button, EventArgs.Empty);
        Assert.Equal(1, button.FlatAppearance.BorderSize);
        Invoke("quietmodebutton_mouseLeave", button, EventArgs.Empty);
        Assert.Equal(0, button.FlatAppearance.BorderSize);
    }

    [Fact]
    public void TraceAppendsATimestampedLine()
    {
        // The trace file stays in the temp folder between runs, so the lines already present are
        // counted first.
        int before = File.Exists(Utility.traceFile) ? File.ReadAllLines(Utility.traceFile).Length : 0;

        Utility.traceStatus("first");
        Utility.traceStatus("second");

        string[] lines = File.ReadAllLines(Utility.traceFile);
        Assert.Equal(before + 2, lines.Length);
        // The pattern matches the timestamp format that traceStatus writes, followed by one space
        // and the text.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} second$", lines[lines.Length - 1]);
    }
}
