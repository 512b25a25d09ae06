/*
 * Runs a hidden, top-most flyout window and a tray icon that switch a quiet (fanless) mode on or
 * off. The choice goes to Utility.setFuncbyWmiUseInt with a WMI namespace path and is recorded
 * through Utility's registry helpers. A left click on the tray icon, or the custom MSG_SHOW window
 * message, rebuilds the layout for the current DPI, docks the window beside the taskbar and shows
 * it; a global low-level mouse hook hides it again when the left button goes down outside its
 * bounds. enableFan and disableFan change the sent value and the UI together, while
 * refreshUIbyDPIandResolution redraws the UI from the stored registry value alone, and both keep
 * isenablefan, the menu check marks and the images in step. Resume, session switch and display-on
 * events call restoreFromRegistry, and display setting changes re-run the layout, so construction
 * order matters: fonts first, then the tray icon, whose setup already runs the layout, then the
 * handle-dependent registrations in initEvents.
 */
using Microsoft.Win32;
using QuietFan.Properties;
using System;
using System.Drawing;
using System.Management;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static QuietFan.Utility;

namespace QuietFan
{
    public partial class QuietFanForm : Form
    {
        /// <summary>
        /// Created in setNotifyIcon. refreshUIbyDPIandResolution, enableFan and disableFan all
        /// write its text and image, so it has to exist before any of them run. FormClosing
        /// disposes it and sets the field to null.
        /// </summary>
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Set by MouseHookProc when the press that hid the window landed on exactly the pixel
        /// stored in notifyIconpt. notifyIcon_MouseDown then skips reopening once and clears the
        /// flag, so a second press on the tray icon closes the flyout instead of reopening it.
        /// </summary>
        private bool shownotifyicon = false;
        /// <summary>
        /// True means quiet mode is off, which is the path that sends 0. quietmodebutton_click
        /// reads it to choose disableFan or enableFan, and the layout pass resets it from the
        /// registry value.
        /// </summary>
        private bool isenablefan = true;

        /// <summary>
        /// Shared with the tray context menu built in setNotifyIcon. Its Checked state is always
        /// flipped together with menuItemDisableFan's in the shown code, so one of the two carries
        /// the check mark.
        /// </summary>
        private MenuItem menuItemEnableFan = new MenuItem(QuietFan.Resources.Resource1.menuItemEnableFan);
        private MenuItem menuItemDisableFan = new MenuItem(QuietFan.Resources.Resource1.menuItemDisableFan);

        /// <summary>
        /// Screen position of the cursor at the last tray icon press. notifyIcon_MouseDown writes
        /// it and MouseHookProc compares it for exact equality.
        /// </summary>
        private Point notifyIconpt = new Point();
        public QuietFanForm()
        {
            // The designer controls must exist before initFontFamily assigns fonts to them.
            InitializeComponent();

            // Must come before setNotifyIcon. The layout pass it triggers takes each control's
            // FontFamily from these fonts and scales the Utility.org_*_fontsize values set here.
            this.initFontFamily();

            BackColor = Color.FromArgb(56, 54, 53);

            SetStyle(ControlStyles.UserPaint, true);
            // Creates the tray icon and runs the first layout pass, which disposes the fonts
            // initFontFamily just built and installs DPI-scaled ones.
            setNotifyIcon();

            // Manual placement lets the Location computed by FindDockedTaskBars take effect,
            // instead of a position chosen by Windows.
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            // Reads this.Handle inside, which creates the window handle at this point so the
            // power-setting registration can target it and WndProc can receive WM_POWERBROADCAST.
            this.initEvents();

            // Same restore call that resume, session switch and display-on events make later, run
            // once everything above is wired.
            restoreFromRegistry();
            // Paired with endNotificaitonAlwaysVisiable, which FormClosing calls during cleanup.
            Utility.startNotificaitonAlwaysVisiable();
        }

        /// <summary>
        /// Builds pixel-unit fonts from the resource strings and records the unscaled sizes in
        /// Utility. Each layout pass then scales from these base sizes rather than from the
        /// current, already scaled font, so repeated passes do not compound. If a size resource is
        /// text that is not an integer, Convert.ToInt32 throws FormatException.
        /// </summary>
        void initFontFamily()
        {
            contentlabel.Font = new Font(QuietFan.Resources.Resource1.FontFamily, Convert.ToInt32(QuietFan.Resources.Resource1.contentlabelFontSize), GraphicsUnit.Pixel);
            modelabel.Font = new Font(QuietFan.Resources.Resource1.FontFamily, Convert.ToInt32(QuietFan.Resources.Resource1.modelabelFontSize), GraphicsUnit.Pixel);
            quietmodebutton.Font = new Font(QuietFan.Resources.Resource1.FontFamily, Convert.ToInt32(QuietFan.Resources.Resource1.buttonFontSize), GraphicsUnit.Pixel);

            Utility.org_button_fontsize = Convert.ToInt32(QuietFan.Resources.Resource1.buttonFontSize);
            Utility.org_contentlabel_fontsize = Convert.ToInt32(QuietFan.Resources.Resource1.contentlabelFontSize);
            Utility.org_modelabel_fontsize = Convert.ToInt32(QuietFan.Resources.Resource1.modelabelFontSize);
        }

        /// <summary>
        /// Wires form and system events, registers for display on/off power notifications and
        /// installs a global low-level mouse hook. The hook delegate is kept in
        /// Utility.m_MouseHookProc so the garbage collector cannot reclaim it while native code
        /// still holds its function pointer.
        /// </summary>
        private void initEvents()
        {
            this.Load += QuietFanForm_Load;
            this.Activated += QuietFanForm_Activated;
            this.Shown += QuietFanForm_Shown;
            this.VisibleChanged += QuietFanForm_VisibleChanged;
            this.FormClosing += QuietFanForm_FormClosing;
            Microsoft.Win32.SystemEvents.PowerModeChanged += OnPowerModeChanged;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanging += SystemEvents_DisplaySettingsChanging;
            Microsoft.Win32.SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;

            // The final 0 selects delivery to a window handle, so display-state notifications
            // arrive as WM_POWERBROADCAST in WndProc. Reading this.Handle forces the handle to be
            // created if it does not exist yet.
            Utility.RegisterPowerSettingNotification(this.Handle, ref Utility.GUID_CONSOLE_DISPLAY_STATE, 0);

            Utility.m_MouseHookProc = new HookProc(MouseHookProc);

            // A low-level mouse hook is called in this process's own context, so a module handle
            // for user32 from LoadLibrary is enough here. Thread id 0 hooks every thread on the
            // desktop.
            IntPtr hInst = Utility.LoadLibrary("User32");
            Utility.m_HookHandle = Utility.SetWindowsHookEx(Utility.WH_MOUSE_LL, Utility.m_MouseHookProc, hInst, 0);

            // A zero handle means no hook was installed. The failure is only logged; the form
            // keeps running, but outside clicks will no longer hide the flyout.
            if ((int)Utility.m_HookHandle == 0)
            {
                Console.WriteLine("SetWindowsHookEx fail");
                Utility.traceStatus("SetWindowsHookEx fail");
            }
        }

        /// <summary>
        /// Logs the reason (lock, unlock, logon and so on) and calls the same restore for every
        /// reason alike.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            Utility.traceStatus("SystemEvents_SessionSwitch: " + e.Reason);
            Utility.restoreFromRegistry();
        }

        /// <summary>
        /// Handles two messages and passes both on to base.WndProc afterwards. MSG_SHOW opens the
        /// flyout the same way a left tray click does. WM_POWERBROADCAST carries the display-state
        /// notifications registered in initEvents.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Utility.MSG_SHOW)
            {
                // Only a hidden window is laid out and shown; when the window is already visible,
                // MSG_SHOW gets default handling only.
                if (false == this.Visible)
                {
                    // Layout and docking run before Show, so the first visible frame already has
                    // the DPI-scaled size and the taskbar position. QuietFanForm_VisibleChanged
                    // repeats both right after Show.
                    refreshUIbyDPIandResolution();

                    FindDockedTaskBars();

                    this.Show();

                    // Load set Opacity to 0 to keep the start-up window invisible, so every show
                    // path sets 0.9 again.
                    Opacity = 0.9d;

                }
            }
            else if (m.Msg == Utility.WM_POWERBROADCAST)
            {
                // Only setting-change broadcasts are examined here; suspend and resume reach
                // OnPowerModeChanged through SystemEvents instead.
                if (m.WParam.ToInt32() == Utility.PBT_POWERSETTINGCHANGE)
                {
                    // lParam points to a native POWERBROADCAST_SETTING, which is copied into the
                    // managed struct; its GUID says which setting changed.
                    Utility.POWERBROADCAST_SETTING ps = (Utility.POWERBROADCAST_SETTING)Marshal.PtrToStructure(m.LParam, typeof(Utility.POWERBROADCAST_SETTING));

                    // Acts only on the display-state GUID that initEvents registered.
                    if (ps.GuidID == Utility.GUID_CONSOLE_DISPLAY_STATE)
                    {
                        Console.WriteLine("GUID_CONSOLE_DISPLAY_STATE");
                        Utility.traceStatus("GUID_CONSOLE_DISPLAY_STATE");
                        // Data is the display state: 0 off, 1 on, 2 dimmed. Only the on transition
                        // restores the stored setting; off and dimmed are just logged, and any
                        // other value falls through the switch.
                        switch (ps.Data)
                        {
                            case 0:
                                Console.WriteLine("GUID_CONSOLE_DISPLAY_STATE OFF");
                                Utility.traceStatus("GUID_CONSOLE_DISPLAY_STATE OFF");

                                break;
                            case 1:
                                Console.WriteLine("GUID_CONSOLE_DISPLAY_STATE On");
                                Utility.restoreFromRegistry();
                                Utility.traceStatus("GUID_CONSOLE_DISPLAY_STATE On");

                                break;
                            case 2:
                                Console.WriteLine("GUID_CONSOLE_DISPLAY_STATE Dimmed");
                                Utility.traceStatus("GUID_CONSOLE_DISPLAY_STATE Dimmed");
                                break;
                        }
                    }

                }
            }
            // Every message, including MSG_SHOW and power broadcasts, still gets default form
            // processing.
            base.WndProc(ref m);
        }
        /// <summary>
        /// Turns quiet mode off. It sets the OFF texts, a dark reddish-grey button and the _off_
        /// bitmaps sized for the current DPI, then sends 0 through the WMI helper and stores 0.
        /// Called from the button toggle, the tray menu Enable item and the Exit item.
        /// </summary>
        private void enableFan()
        {
            isenablefan = true;

            Utility.getDPIScalingFactor();

            // Check marks follow the new state, so the tray menu marks the Enable item.
            menuItemEnableFan.Checked = true;
            menuItemDisableFan.Checked = false;

            // ARGB with alpha 230; disableFan uses a blue with the same alpha for the ON state.
            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
            // The tray tooltip mirrors the mode label, so hovering the icon shows the current
            // state.
            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

            // Small bitmaps go to the tray icon and the button, and a larger one to the picture
            // box; for example DPI_120 uses the _20 and _80 variants. A DPI value outside these
            // six cases leaves the previous images in place while the texts above still change.
            Utility.CURRENT_DPI cur_dpi = Utility.getCurrentDPI();
            switch (cur_dpi)
            {
                case Utility.CURRENT_DPI.DPI_96:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_16);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_16;

                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_60;
                    break;
                case Utility.CURRENT_DPI.DPI_120:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_20);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_20;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_80;
                    break;
                case Utility.CURRENT_DPI.DPI_144:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_24);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_24;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_96;
                    break;
                case Utility.CURRENT_DPI.DPI_168:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_30);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_30;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_96;
                    break;
                case Utility.CURRENT_DPI.DPI_192:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_32);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_32;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_256;
                    break;
                case Utility.CURRENT_DPI.DPI_384:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_64);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_64;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_256;
                    break;
            }

            //fanless mode off
            Int32[] value = { 0 };
            // Sends the one-element value array with the namespace, class name and Utility's
            // function and parameter names. It then stores the same 0, so later layout passes,
            // which read only the registry, draw the OFF state.
            Utility.setFuncbyWmiUseInt("\\root\\wmi", "BriveriaAtkWmi_WMNB", Utility.fanlessfuncitonname, Utility.fanlessparam, value);
            Utility.storeFanlessStatusinRegistry(0);

        }

        /// <summary>
        /// Counterpart of enableFan for quiet mode on: ON texts, blue button, _on_ bitmaps, and the
        /// value 1 sent and stored.
        /// </summary>
        private void disableFan()
        {
            // Cleared first, so a click during the updates below already sees the new state.
            isenablefan = false;

            Utility.getDPIScalingFactor();

            menuItemEnableFan.Checked = false;
            menuItemDisableFan.Checked = true;

            // Blue with alpha 230 marks the ON state; the same color is used by the layout pass
            // when the registry holds 1.
            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

            // Same DPI-to-bitmap table as in enableFan, using the _on_ images.
            Utility.CURRENT_DPI cur_dpi = Utility.getCurrentDPI();
            switch (cur_dpi)
            {
                case Utility.CURRENT_DPI.DPI_96:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_16);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_16;

                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_60;
                    break;
                case Utility.CURRENT_DPI.DPI_120:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_20);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_20;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_80;
                    break;
                case Utility.CURRENT_DPI.DPI_144:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_24);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_24;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_96;
                    break;
                case Utility.CURRENT_DPI.DPI_168:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_30);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_30;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_96;
                    break;
                case Utility.CURRENT_DPI.DPI_192:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_32);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_32;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_256;
                    break;
                case Utility.CURRENT_DPI.DPI_384:
                    Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_64);
                    quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_64;
                    iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_256;
                    break;
            }

            //fanless mode on
            Int32[] value = { 1 };
            // Writes 1 where enableFan writes 0. quietmodebutton_click and the tray menu Disable
            // item are the callers.
            Utility.setFuncbyWmiUseInt("\\root\\wmi", "BriveriaAtkWmi_WMNB", Utility.fanlessfuncitonname, Utility.fanlessparam, value);
            Utility.storeFanlessStatusinRegistry(1);
        }

        /// <summary>
        /// Resizes and repositions the form and its four controls for the current DPI and redraws
        /// the mode state from the registry, without sending anything to the hardware. Each size,
        /// position and font size is its Utility.org_* base value times the case's scale, cast to
        /// int, so fractions are truncated; for example a base width of 105 becomes (int)(105 *
        /// 1.75) = 183 at DPI_168. Because it writes notifyIcon, it can only run after
        /// setNotifyIcon has created the icon.
        /// </summary>
        public void refreshUIbyDPIandResolution()
        {
            float fixfont = 1.0f;

            float dpiscale = 1.0f;

            int slop = 0;

            // the fonts that the layout below replaces
            Font[] oldfonts = { this.quietmodebutton.Font, this.modelabel.Font, this.contentlabel.Font };

            // Six DPI steps are handled, with scales 1.0, 1.25, 1.5, 1.75, 2.0 and 4.0. For any
            // other value the switch does nothing, so neither the layout nor the mode state is
            // updated.
            CURRENT_DPI cur_dpi = Utility.getCurrentDPI();

            switch (cur_dpi)
            {
                case Utility.CURRENT_DPI.DPI_96:
                    {
                        dpiscale = 1.0f;

                        this.Size = new System.Drawing.Size((int)(Utility.org_form_width * fixfont * dpiscale), (int)(Utility.org_form_height * fixfont * dpiscale));

                        this.quietmodebutton.Size = new System.Drawing.Size((int)(Utility.org_button_width * fixfont * dpiscale), (int)(Utility.org_button_height * fixfont * dpiscale));
                        // The new font keeps the family of the current one and takes its pixel
                        // size from the base value, never from the current size.
                        this.quietmodebutton.Font = new Font(this.quietmodebutton.Font.FontFamily, (float)(Utility.org_button_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.modelabel.Size = new System.Drawing.Size((int)(Utility.org_modelabel_width * fixfont * dpiscale), (int)(Utility.org_modelabel_height * fixfont * dpiscale));
                        this.modelabel.Font = new Font(this.modelabel.Font.FontFamily, (float)(Utility.org_modelabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.iconpictureBox.Size = new System.Drawing.Size((int)(Utility.org_picturebox_width * fixfont * dpiscale), (int)(Utility.org_picturebox_height * fixfont * dpiscale));

                        this.contentlabel.Size = new System.Drawing.Size((int)(Utility.org_contentlabel_width * fixfont * dpiscale) + slop, (int)(Utility.org_contentlabel_height * fixfont * dpiscale) + slop);
                        this.contentlabel.Font = new Font(this.contentlabel.Font.FontFamily, (float)(Utility.org_contentlabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.quietmodebutton.Location = new System.Drawing.Point((int)(Utility.org_button_x * fixfont * dpiscale), (int)(Utility.org_button_y * fixfont * dpiscale));
                        this.modelabel.Location = new System.Drawing.Point((int)(Utility.org_modelabel_x * fixfont * dpiscale), (int)(Utility.org_modelabel_y * fixfont * dpiscale));
                        this.iconpictureBox.Location = new System.Drawing.Point((int)(Utility.org_picturebox_x * fixfont * dpiscale), (int)(Utility.org_picturebox_y * fixfont * dpiscale));
                        this.contentlabel.Location = new System.Drawing.Point((int)(Utility.org_contentlabel_x * fixfont * dpiscale), (int)(Utility.org_contentlabel_y * fixfont * dpiscale));

                        // A registry value of 1 means quiet mode on: ON texts, blue button, _on_
                        // bitmaps and isenablefan false. Any other returned value falls to the OFF
                        // state and sets isenablefan true.
                        if (Utility.getFanlessStatusinRegistry() == 1)
                        {
                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_16);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_16;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_60;

                            menuItemEnableFan.Checked = false;
                            menuItemDisableFan.Checked = true;

                            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

                            isenablefan = false;
                        }
                        else
                        {
                            menuItemEnableFan.Checked = true;
                            menuItemDisableFan.Checked = false;

                            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_16);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_16;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_60;
                            isenablefan = true;
                        }

                        break;
                    }
                case Utility.CURRENT_DPI.DPI_120:
                    {
                        // At 120 DPI every value is 1.25 times its base; a base form size of 372 x
                        // 192 becomes 465 x 240.
                        dpiscale = 1.25f;

                        this.Size = new System.Drawing.Size((int)(Utility.org_form_width * fixfont * dpiscale), (int)(Utility.org_form_height * fixfont * dpiscale));

                        this.quietmodebutton.Size = new System.Drawing.Size((int)(Utility.org_button_width * fixfont * dpiscale), (int)(Utility.org_button_height * fixfont * dpiscale));
                        this.quietmodebutton.Font = new Font(this.quietmodebutton.Font.FontFamily, (float)(Utility.org_button_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.modelabel.Size = new System.Drawing.Size((int)(Utility.org_modelabel_width * fixfont * dpiscale), (int)(Utility.org_modelabel_height * fixfont * dpiscale));
                        this.modelabel.Font = new Font(this.modelabel.Font.FontFamily, (float)(Utility.org_modelabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.iconpictureBox.Size = new System.Drawing.Size((int)(Utility.org_picturebox_width * fixfont * dpiscale), (int)(Utility.org_picturebox_height * fixfont * dpiscale));

                        this.contentlabel.Size = new System.Drawing.Size((int)(Utility.org_contentlabel_width * fixfont * dpiscale) + slop, (int)(Utility.org_contentlabel_height * fixfont * dpiscale) + slop);
                        this.contentlabel.Font = new Font(this.contentlabel.Font.FontFamily, (float)(Utility.org_contentlabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.quietmodebutton.Location = new System.Drawing.Point((int)(Utility.org_button_x * fixfont * dpiscale), (int)(Utility.org_button_y * fixfont * dpiscale));
                        this.modelabel.Location = new System.Drawing.Point((int)(Utility.org_modelabel_x * fixfont * dpiscale), (int)(Utility.org_modelabel_y * fixfont * dpiscale));
                        this.iconpictureBox.Location = new System.Drawing.Point((int)(Utility.org_picturebox_x * fixfont * dpiscale), (int)(Utility.org_picturebox_y * fixfont * dpiscale));
                        this.contentlabel.Location = new System.Drawing.Point((int)(Utility.org_contentlabel_x * fixfont * dpiscale), (int)(Utility.org_contentlabel_y * fixfont * dpiscale));

                        // Same state rule as the 96 DPI case, with the _20 bitmaps for the tray
                        // and button and the _80 bitmap for the picture box.
                        if (Utility.getFanlessStatusinRegistry() == 1)
                        {
                            menuItemEnableFan.Checked = false;
                            menuItemDisableFan.Checked = true;

                            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_20);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_20;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_80;
                            isenablefan = false;
                        }
                        else
                        {
                            menuItemEnableFan.Checked = true;
                            menuItemDisableFan.Checked = false;

                            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_20);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_20;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_80;
                            isenablefan = true;
                        }

                        break;
                    }
                case Utility.CURRENT_DPI.DPI_144:
                    {
                        // At 1.5 times, a base size of 372 x 192 gives 558 x 288.
                        dpiscale = 1.5f;

                        this.Size = new System.Drawing.Size((int)(Utility.org_form_width * fixfont * dpiscale), (int)(Utility.org_form_height * fixfont * dpiscale));

                        this.quietmodebutton.Size = new System.Drawing.Size((int)(Utility.org_button_width * fixfont * dpiscale), (int)(Utility.org_button_height * fixfont * dpiscale));
                        this.quietmodebutton.Font = new Font(this.quietmodebutton.Font.FontFamily, (float)(Utility.org_button_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.modelabel.Size = new System.Drawing.Size((int)(Utility.org_modelabel_width * fixfont * dpiscale), (int)(Utility.org_modelabel_height * fixfont * dpiscale));
                        this.modelabel.Font = new Font(this.modelabel.Font.FontFamily, (float)(Utility.org_modelabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.iconpictureBox.Size = new System.Drawing.Size((int)(Utility.org_picturebox_width * fixfont * dpiscale), (int)(Utility.org_picturebox_height * fixfont * dpiscale));

                        this.contentlabel.Size = new System.Drawing.Size((int)(Utility.org_contentlabel_width * fixfont * dpiscale) + slop, (int)(Utility.org_contentlabel_height * fixfont * dpiscale) + slop);
                        this.contentlabel.Font = new Font(this.contentlabel.Font.FontFamily, (float)(Utility.org_contentlabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.quietmodebutton.Location = new System.Drawing.Point((int)(Utility.org_button_x * fixfont * dpiscale), (int)(Utility.org_button_y * fixfont * dpiscale));
                        this.modelabel.Location = new System.Drawing.Point((int)(Utility.org_modelabel_x * fixfont * dpiscale), (int)(Utility.org_modelabel_y * fixfont * dpiscale));
                        this.iconpictureBox.Location = new System.Drawing.Point((int)(Utility.org_picturebox_x * fixfont * dpiscale), (int)(Utility.org_picturebox_y * fixfont * dpiscale));
                        this.contentlabel.Location = new System.Drawing.Point((int)(Utility.org_contentlabel_x * fixfont * dpiscale), (int)(Utility.org_contentlabel_y * fixfont * dpiscale));

                        if (Utility.getFanlessStatusinRegistry() == 1)
                        {
                            menuItemEnableFan.Checked = false;
                            menuItemDisableFan.Checked = true;

                            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_24);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_24;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_96;
                            isenablefan = false;
                        }
                        else
                        {
                            menuItemEnableFan.Checked = true;
                            menuItemDisableFan.Checked = false;

                            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_24);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_24;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_96;
                            isenablefan = true;
                        }
                        break;
                    }
                case Utility.CURRENT_DPI.DPI_168:
                    {
                        // At 1.75 times, fractions are cut off: a base height of 65 gives 113.75,
                        // stored as 113.
                        dpiscale = 1.75f;

                        this.Size = new System.Drawing.Size((int)(Utility.org_form_width * fixfont * dpiscale), (int)(Utility.org_form_height * fixfont * dpiscale));

                        this.quietmodebutton.Size = new System.Drawing.Size((int)(Utility.org_button_width * fixfont * dpiscale), (int)(Utility.org_button_height * fixfont * dpiscale));
                        this.quietmodebutton.Font = new Font(this.quietmodebutton.Font.FontFamily, (float)(Utility.org_button_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.modelabel.Size = new System.Drawing.Size((int)(Utility.org_modelabel_width * fixfont * dpiscale), (int)(Utility.org_modelabel_height * fixfont * dpiscale));
                        this.modelabel.Font = new Font(this.modelabel.Font.FontFamily, (float)(Utility.org_modelabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.iconpictureBox.Size = new System.Drawing.Size((int)(Utility.org_picturebox_width * fixfont * dpiscale), (int)(Utility.org_picturebox_height * fixfont * dpiscale));

                        this.contentlabel.Size = new System.Drawing.Size((int)(Utility.org_contentlabel_width * fixfont * dpiscale) + slop, (int)(Utility.org_contentlabel_height * fixfont * dpiscale) + slop);
                        this.contentlabel.Font = new Font(this.contentlabel.Font.FontFamily, (float)(Utility.org_contentlabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.quietmodebutton.Location = new System.Drawing.Point((int)(Utility.org_button_x * fixfont * dpiscale), (int)(Utility.org_button_y * fixfont * dpiscale));
                        this.modelabel.Location = new System.Drawing.Point((int)(Utility.org_modelabel_x * fixfont * dpiscale), (int)(Utility.org_modelabel_y * fixfont * dpiscale));
                        this.iconpictureBox.Location = new System.Drawing.Point((int)(Utility.org_picturebox_x * fixfont * dpiscale), (int)(Utility.org_picturebox_y * fixfont * dpiscale));
                        this.contentlabel.Location = new System.Drawing.Point((int)(Utility.org_contentlabel_x * fixfont * dpiscale), (int)(Utility.org_contentlabel_y * fixfont * dpiscale));

                        if (Utility.getFanlessStatusinRegistry() == 1)
                        {
                            menuItemEnableFan.Checked = false;
                            menuItemDisableFan.Checked = true;

                            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_30);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_30;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_96;
                            isenablefan = false;
                        }
                        else
                        {
                            menuItemEnableFan.Checked = true;
                            menuItemDisableFan.Checked = false;

                            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_30);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_30;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_96;
                            isenablefan = true;
                        }
                        break;
                    }
                case Utility.CURRENT_DPI.DPI_192:
                    {
                        // Doubles every base value; from this step up, the picture box uses the
                        // _256 bitmaps.
                        dpiscale = 2.0f;

                        this.Size = new System.Drawing.Size((int)(Utility.org_form_width * fixfont * dpiscale), (int)(Utility.org_form_height * fixfont * dpiscale));

                        this.quietmodebutton.Size = new System.Drawing.Size((int)(Utility.org_button_width * fixfont * dpiscale), (int)(Utility.org_button_height * fixfont * dpiscale));
                        this.quietmodebutton.Font = new Font(this.quietmodebutton.Font.FontFamily, (float)(Utility.org_button_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.modelabel.Size = new System.Drawing.Size((int)(Utility.org_modelabel_width * fixfont * dpiscale), (int)(Utility.org_modelabel_height * fixfont * dpiscale));
                        this.modelabel.Font = new Font(this.modelabel.Font.FontFamily, (float)(Utility.org_modelabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.iconpictureBox.Size = new System.Drawing.Size((int)(Utility.org_picturebox_width * fixfont * dpiscale), (int)(Utility.org_picturebox_height * fixfont * dpiscale));

                        this.contentlabel.Size = new System.Drawing.Size((int)(Utility.org_contentlabel_width * fixfont * dpiscale) + slop, (int)(Utility.org_contentlabel_height * fixfont * dpiscale) + slop);
                        this.contentlabel.Font = new Font(this.contentlabel.Font.FontFamily, (float)(Utility.org_contentlabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.quietmodebutton.Location = new System.Drawing.Point((int)(Utility.org_button_x * fixfont * dpiscale), (int)(Utility.org_button_y * fixfont * dpiscale));
                        this.modelabel.Location = new System.Drawing.Point((int)(Utility.org_modelabel_x * fixfont * dpiscale), (int)(Utility.org_modelabel_y * fixfont * dpiscale));
                        this.iconpictureBox.Location = new System.Drawing.Point((int)(Utility.org_picturebox_x * fixfont * dpiscale), (int)(Utility.org_picturebox_y * fixfont * dpiscale));
                        this.contentlabel.Location = new System.Drawing.Point((int)(Utility.org_contentlabel_x * fixfont * dpiscale), (int)(Utility.org_contentlabel_y * fixfont * dpiscale));

                        if (Utility.getFanlessStatusinRegistry() == 1)
                        {
                            menuItemEnableFan.Checked = false;
                            menuItemDisableFan.Checked = true;

                            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_32);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_32;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_256;
                            isenablefan = false;
                        }
                        else
                        {
                            menuItemEnableFan.Checked = true;
                            menuItemDisableFan.Checked = false;

                            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_32);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_32;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_256;
                            isenablefan = true;
                        }
                        break;
                    }
                case Utility.CURRENT_DPI.DPI_384:
                    {
                        // DPI_384 goes straight to 4 times; the switch has no step for values
                        // between 192 and 384.
                        dpiscale = 4.0f;

                        this.Size = new System.Drawing.Size((int)(Utility.org_form_width * fixfont * dpiscale), (int)(Utility.org_form_height * fixfont * dpiscale));

                        this.quietmodebutton.Size = new System.Drawing.Size((int)(Utility.org_button_width * fixfont * dpiscale), (int)(Utility.org_button_height * fixfont * dpiscale));
                        this.quietmodebutton.Font = new Font(this.quietmodebutton.Font.FontFamily, (float)(Utility.org_button_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.modelabel.Size = new System.Drawing.Size((int)(Utility.org_modelabel_width * fixfont * dpiscale), (int)(Utility.org_modelabel_height * fixfont * dpiscale));
                        this.modelabel.Font = new Font(this.modelabel.Font.FontFamily, (float)(Utility.org_modelabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.iconpictureBox.Size = new System.Drawing.Size((int)(Utility.org_picturebox_width * fixfont * dpiscale), (int)(Utility.org_picturebox_height * fixfont * dpiscale));

                        this.contentlabel.Size = new System.Drawing.Size((int)(Utility.org_contentlabel_width * fixfont * dpiscale) + slop, (int)(Utility.org_contentlabel_height * fixfont * dpiscale) + slop);
                        this.contentlabel.Font = new Font(this.contentlabel.Font.FontFamily, (float)(Utility.org_contentlabel_fontsize * fixfont * dpiscale), GraphicsUnit.Pixel);

                        this.quietmodebutton.Location = new System.Drawing.Point((int)(Utility.org_button_x * fixfont * dpiscale), (int)(Utility.org_button_y * fixfont * dpiscale));
                        this.modelabel.Location = new System.Drawing.Point((int)(Utility.org_modelabel_x * fixfont * dpiscale), (int)(Utility.org_modelabel_y * fixfont * dpiscale));
                        this.iconpictureBox.Location = new System.Drawing.Point((int)(Utility.org_picturebox_x * fixfont * dpiscale), (int)(Utility.org_picturebox_y * fixfont * dpiscale));
                        this.contentlabel.Location = new System.Drawing.Point((int)(Utility.org_contentlabel_x * fixfont * dpiscale), (int)(Utility.org_contentlabel_y * fixfont * dpiscale));

                        if (Utility.getFanlessStatusinRegistry() == 1)
                        {
                            menuItemEnableFan.Checked = false;
                            menuItemDisableFan.Checked = true;

                            quietmodebutton.BackColor = Color.FromArgb(230, 0, 120, 215);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonON;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelON;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelON;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelON;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_64);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_64;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_on_targetsize_256;
                            isenablefan = false;
                        }
                        else
                        {
                            menuItemEnableFan.Checked = true;
                            menuItemDisableFan.Checked = false;

                            quietmodebutton.BackColor = Color.FromArgb(230, 94, 85, 85);
                            quietmodebutton.Text = QuietFan.Resources.Resource1.buttonOFF;
                            modelabel.Text = QuietFan.Resources.Resource1.modelabelOFF;
                            contentlabel.Text = QuietFan.Resources.Resource1.contentlabelOFF;
                            notifyIcon.Text = QuietFan.Resources.Resource1.modelabelOFF;

                            Utility.setNotifyIconbyBitmap(notifyIcon, QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_64);
                            quietmodebutton.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_64;
                            iconpictureBox.Image = QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_256;
                            isenablefan = true;
                        }
                        break;
                    }

            }

            // Releases the fonts captured before the switch.
            foreach (Font oldfont in oldfonts)
            {
                oldfont.Dispose();
            }
        }
        /// <summary>
        /// Low-level hook callback, called for mouse events across the desktop. A left press
        /// outside the visible flyout hides it. If that press was at exactly the pixel recorded by
        /// the last tray press, shownotifyicon is set so that the tray handler, which gets the
        /// click after this hook, does not reopen the window. Every event is passed on through
        /// CallNextHookEx.
        /// </summary>
        public IntPtr MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (wParam == (IntPtr)WM_LBUTTONDOWN)
            {
                Point pt = new Point();
                GetCursorPos(ref pt);

                // checkInFormOrNot counts its edges as inside, so a press on the border keeps the
                // flyout open.
                if (!checkInFormOrNot(pt.X, pt.Y) && (this.Visible))
                {
                    Hide();

                    Console.WriteLine("MouseHookProc WM_LBUTTONDOWN: this.Hide();");

                    // Requires an exact match: a tray press even one pixel away from the previous
                    // one leaves the flag false, and the tray handler shows the window again.
                    if (notifyIconpt.X == pt.X && notifyIconpt.Y == pt.Y)
                    {
                        Console.WriteLine("MouseHookProc WM_LBUTTONDOWN: notifyicon = true;");
                        Utility.traceStatus("notifyIcon_MouseDown : shownotifyicon = true");
                        shownotifyicon = true;
                    }
                    else
                    {
                        Console.WriteLine("MouseHookProc WM_LBUTTONDOWN: notifyicon = false;");
                        Utility.traceStatus("notifyIcon_MouseDown : shownotifyicon = false");
                        shownotifyicon = false;
                    }

                }
            }
            // Returning the next hook's result lets other hooks and the click itself proceed. The
            // cast to int keeps the mouse message id that wParam carries.
            return CallNextHookEx(Utility.m_HookHandle, nCode, (int)wParam, lParam);
        }

        /// <summary>
        /// Shows a one-pixel white border while the pointer is over the flat button;
        /// quietmodebutton_mouseLeave sets it back to 0.
        /// </summary>
        private void quietmodebutton_mouseEnter(object sender, EventArgs e)
        {

            quietmodebutton.FlatAppearance.BorderSize = 1;
        }

        private void quietmodebutton_mouseLeave(object sender, EventArgs e)
        {
            quietmodebutton.FlatAppearance.BorderSize = 0;
        }
        /// <summary>
        /// Toggles on isenablefan: true (quiet off) switches quiet mode on, false switches it off.
        /// </summary>
        private void quietmodebutton_click(object sender, EventArgs e)
        {
            Console.WriteLine("quietmodebutton_click");
            if (isenablefan)
            {
                disableFan();
            }
            else
            {
                enableFan();
            }
        }


        /// <summary>
        /// Records the cursor position on every tray press, whatever the button, for
        /// MouseHookProc's next comparison. A left press while the window is hidden and
        /// shownotifyicon is false opens the flyout. Any other press, including the right click
        /// that opens the context menu, just clears shownotifyicon.
        /// </summary>
        private void notifyIcon_MouseDown(object sender, MouseEventArgs e)
        {
            GetCursorPos(ref notifyIconpt);

            if (e.Button == MouseButtons.Left && false == this.Visible && shownotifyicon == false)
            {

                Console.WriteLine("notifyIcon_MouseDown : this.Show() start");
                Utility.traceStatus("notifyIcon_MouseDown : this.Show() start");

                // Same show sequence as MSG_SHOW in WndProc.
                refreshUIbyDPIandResolution();

                FindDockedTaskBars();

                this.Show();

                Opacity = 0.9d;

                Utility.traceStatus("notifyIcon_MouseDown : this.Show() end");

                Console.WriteLine("notifyIcon_MouseDown : this.Show() end");

            }
            else
            {
                Utility.traceStatus("notifyIcon_MouseDown : shownotifyicon = false");
                shownotifyicon = false;
            }

            Console.WriteLine("notifyIcon_MouseDown: " + notifyIconpt.X.ToString() + "," + notifyIconpt.Y.ToString());
        }

        /// <summary>
        /// Only traces the event; the layout work happens in the Changed handler.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanging(object sender, EventArgs e)
        {
            Utility.traceStatus("SystemEvents_DisplaySettingsChanging start");
            Utility.traceStatus("SystemEvents_DisplaySettingsChanging end");
        }

        /// <summary>
        /// Blocks the handling thread 200 ms before each of two layout passes, so getCurrentDPI is
        /// read about 200 ms and again about 400 ms after the change is reported. The window is not
        /// re-docked here; that happens on the next show.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            Utility.traceStatus("SystemEvents_DisplaySettingsChanged start");
            Thread.Sleep(200);
            refreshUIbyDPIandResolution();
            Thread.Sleep(200);
            refreshUIbyDPIandResolution();
            Utility.traceStatus("SystemEvents_DisplaySettingsChanged end");
        }
        /// <summary>
        /// Resume restores the stored setting; Suspend and StatusChange are only logged. The three
        /// checks are separate ifs, but each event carries one mode, so at most one branch runs.
        /// </summary>
        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode.Equals(PowerModes.Resume))
            {
                Console.Write("OnPowerModeChanged Resume: " + e.ToString() + "\n");
                restoreFromRegistry();
                Utility.traceStatus("OnPowerModeChanged Resume");
            }

            if (e.Mode.Equals(PowerModes.Suspend))
            {
                Console.Write("OnPowerModeChanged Suspend: " + e.ToString() + "\n");
                Utility.traceStatus("OnPowerModeChanged Suspend");
            }

            if (e.Mode.Equals(PowerModes.StatusChange))
            {
                Console.Write("OnPowerModeChanged StatusChange: " + e.ToString() + "\n");
                Utility.traceStatus("OnPowerModeChanged StatusChange");
            }
        }
        /// <summary>
        /// Runs whenever the window becomes visible, so after the show paths the layout and docking
        /// run a second time. Hiding triggers nothing here.
        /// </summary>
        private void QuietFanForm_VisibleChanged(object sender, EventArgs e)
        {
            Console.Write("QuietFanForm_VisibleChanged: " + this.Visible + "\n");

            if (this.Visible)
            {
                refreshUIbyDPIandResolution();
                FindDockedTaskBars();
            }
        }
        /// <summary>
        /// Zero opacity plus Hide keep the window from flashing when the message loop first shows
        /// the main form; the show paths later set 0.9.
        /// </summary>
        private void QuietFanForm_Load(object sender, EventArgs e)
        {
            Console.Write("QuietFanForm_Load\n");
            Opacity = 0.0d;

            this.Hide();
        }
        /// <summary>
        /// Logging only.
        /// </summary>
        private void QuietFanForm_Activated(object sender, EventArgs e)
        {
            Console.Write("QuietFanForm_Activated\n");
        }
        /// <summary>
        /// Hides again after the first Shown event, so the app starts with just the tray icon
        /// visible.
        /// </summary>
        private void QuietFanForm_Shown(object sender, EventArgs e)
        {
            Console.Write("QuietFanForm_Shown\n");
            this.Hide();
        }
        /// <summary>
        /// For the listed reasons it hides the flyout, calls endNotificaitonAlwaysVisiable, removes
        /// the mouse hook and disposes the tray icon; the close itself is not cancelled. Any other
        /// reason, such as CloseReason.None, skips this cleanup.
        /// </summary>
        private void QuietFanForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown ||
                e.CloseReason == CloseReason.ApplicationExitCall ||
                e.CloseReason == CloseReason.UserClosing ||
                e.CloseReason == CloseReason.TaskManagerClosing ||
                e.CloseReason == CloseReason.FormOwnerClosing ||
                e.CloseReason == CloseReason.MdiFormClosing)

            {
                Console.Write("QuietFanForm_FormClosing");

                Utility.endNotificaitonAlwaysVisiable();
                this.Visible = false;
                // Hiding the icon before disposing it removes it from the tray straight away.
                notifyIcon.Visible = false;
                // Removes the hook installed in initEvents; after this, MouseHookProc is no longer
                // called.
                Utility.UnhookWindowsHookEx(Utility.m_HookHandle);

                //destory
                notifyIcon.Dispose();
                // From here on notifyIcon is null, so nothing that writes it (enableFan,
                // disableFan, the layout pass) may run afterwards.
                notifyIcon = null;
            }
        }
        /// <summary>
        /// Replaces any existing tray icon and lets the layout pass fill in its image and tooltip.
        /// It then sets the balloon texts from the stored state, attaches the context menu and the
        /// MouseDown handler, and shows the balloon.
        /// </summary>
        private void setNotifyIcon()
        {
            if (notifyIcon != null)
            {
                notifyIcon.Dispose();
                notifyIcon = null;
            }

            notifyIcon = new NotifyIcon();

            // The layout pass sets the icon's bitmap and text, so it has to follow the new
            // NotifyIcon. It also runs before Visible is set, so the icon first appears with its
            // image.
            refreshUIbyDPIandResolution();

            // 1 selects the ON balloon texts and any other value the OFF texts, the same rule the
            // layout pass uses.
            if (1 == Utility.getFanlessStatusinRegistry())
            {
                notifyIcon.BalloonTipText = QuietFan.Resources.Resource1.contentlabelON;
                notifyIcon.BalloonTipTitle = QuietFan.Resources.Resource1.modelabelON;
            }
            else
            {
                notifyIcon.BalloonTipText = QuietFan.Resources.Resource1.contentlabelOFF;
                notifyIcon.BalloonTipTitle = QuietFan.Resources.Resource1.modelabelOFF;

            }

            notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            notifyIcon.Visible = true;


            // The handlers capture this form; clicking Enable or Disable runs the full enableFan
            // or disableFan path, including the WMI call and the registry write.
            EventHandler OnMenuEnableFan = (sender, e) => { enableFan(); };
            EventHandler OnMenuDisableFan = (sender, e) => { disableFan(); };


            menuItemEnableFan.Click += OnMenuEnableFan;
            menuItemDisableFan.Click += OnMenuDisableFan;


            // Exit first switches quiet mode off (sends and stores 0), then calls
            // Application.Exit, which closes the form with CloseReason.ApplicationExitCall and so
            // runs the cleanup in FormClosing.
            MenuItem[] items =
            {
                menuItemEnableFan,
                menuItemDisableFan,
                new MenuItem(QuietFan.Resources.Resource1.menuItemExit, (sender, e) => { enableFan(); Application.Exit(); })
            };

            notifyIcon.ContextMenu = new ContextMenu(items);


            // A left press opens the flyout through this handler. A right press also arrives here,
            // while NotifyIcon opens the ContextMenu by itself.
            notifyIcon.MouseDown += new MouseEventHandler(this.notifyIcon_MouseDown);

            // 500 is the timeout argument in milliseconds; current Windows versions may ignore it
            // and use their own display time.
            notifyIcon.ShowBalloonTip(500);

        }
        /// <summary>
        /// Hit test against the form's screen rectangle with the edges counted as inside. With
        /// Location (100, 200) and size 372 x 192, x from 100 to 472 and y from 200 to 392 pass,
        /// including 472 and 392, which lie one pixel past the last column and row.
        /// </summary>
        public bool checkInFormOrNot(int curx, int cury)
        {
            if (curx < this.Location.X ||
                curx > (this.Location.X + this.Width) ||
                cury > (this.Location.Y + this.Height) ||
                cury < this.Location.Y)
            {
                return false;
            }

            return true;

        }
        /// <summary>
        /// Places the flyout in the corner next to the primary screen's taskbar by comparing Bounds
        /// with WorkingArea. Edges are tested left, right, top, bottom, and the first thickness
        /// above zero decides. If the two rectangles are equal, as with no reserved taskbar area,
        /// Location is left unchanged and only a trace is written. Other screens are not
        /// considered.
        /// </summary>
        public void FindDockedTaskBars()
        {
            if (!Screen.PrimaryScreen.Bounds.Equals(Screen.PrimaryScreen.WorkingArea))
            {
                Rectangle taskBar = new Rectangle();

                // The primary screen's Bounds start at 0,0, so the left and top thicknesses come
                // down to the working area's left and top offsets.
                int leftDockThicknes = Math.Abs((Math.Abs(Screen.PrimaryScreen.Bounds.Left) - Math.Abs(Screen.PrimaryScreen.WorkingArea.Left)));
                int topDockThicknes = Math.Abs((Math.Abs(Screen.PrimaryScreen.Bounds.Top) - Math.Abs(Screen.PrimaryScreen.WorkingArea.Top)));
                // Right and bottom are what remains of the full width or height after the opposite
                // side and the working area. For example, a 1920 x 1080 screen with a 1920 x 1040
                // working area at 0,0 gives bottom 40 and 0 for the other three.
                int rightDockThicknes = Screen.PrimaryScreen.Bounds.Width - leftDockThicknes - Screen.PrimaryScreen.WorkingArea.Width;
                int bottomDockThicknes = Screen.PrimaryScreen.Bounds.Height - topDockThicknes - Screen.PrimaryScreen.WorkingArea.Height;

                if (leftDockThicknes > 0)
                {
                    taskBar.X = Screen.PrimaryScreen.Bounds.Left;
                    taskBar.Y = Screen.PrimaryScreen.Bounds.Top;
                    taskBar.Width = leftDockThicknes;
                    taskBar.Height = Screen.PrimaryScreen.Bounds.Height;

                    Console.WriteLine("left: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    Utility.traceStatus("left: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    // Just right of the taskbar, with the taskbar's thickness reused as the gap to
                    // the screen bottom. A 48-pixel left taskbar on a 1080-high screen and a form
                    // height of 192 give (48, 840).
                    this.Location = new Point(taskBar.Width, Screen.PrimaryScreen.Bounds.Height - taskBar.Width - this.Height);

                    return;
                }
                // Checked only when no left taskbar was found.
                if (rightDockThicknes > 0)
                {
                    taskBar.X = Screen.PrimaryScreen.WorkingArea.Right;
                    taskBar.Y = Screen.PrimaryScreen.Bounds.Top;
                    taskBar.Width = rightDockThicknes;
                    taskBar.Height = Screen.PrimaryScreen.Bounds.Height;

                    Console.WriteLine("right: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    Utility.traceStatus("right: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    // Flush with the working area's right edge; the vertical gap again reuses the
                    // taskbar thickness.
                    this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width, Screen.PrimaryScreen.Bounds.Height - taskBar.Width - this.Height);
                    return;
                }
                if (topDockThicknes > 0)
                {
                    taskBar.X = Screen.PrimaryScreen.WorkingArea.Left;
                    taskBar.Y = Screen.PrimaryScreen.Bounds.Top;
                    taskBar.Width = Screen.PrimaryScreen.WorkingArea.Width;
                    taskBar.Height = topDockThicknes;

                    Console.WriteLine("top: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    Utility.traceStatus("top: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    // On the primary screen the working area's width ends at its right edge, so
                    // the form sits top-right, just below the taskbar.
                    this.Location = new Point(taskBar.Width - this.Width, taskBar.Height);
                    return;
                }

                if (bottomDockThicknes > 0)
                {
                    taskBar.X = Screen.PrimaryScreen.WorkingArea.Left;
                    taskBar.Y = Screen.PrimaryScreen.WorkingArea.Bottom;
                    taskBar.Width = Screen.PrimaryScreen.WorkingArea.Width;
                    taskBar.Height = bottomDockThicknes;

                    Console.WriteLine("bottom: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    Utility.traceStatus("bottom: " + Screen.PrimaryScreen.WorkingArea.Width + " , " + Screen.PrimaryScreen.WorkingArea.Height + " , " + Screen.PrimaryScreen.WorkingArea.Bottom);
                    // Bottom-right corner of the working area: with the 1920 x 1040 example and a
                    // 372 x 192 form, Location becomes (1548, 848).
                    this.Location = new Point(taskBar.Width - this.Width, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height);
                    return;
                }

                // Reached only when the rectangles differ but none of the four thicknesses is
                // above zero.
                Utility.traceStatus("FindDockedTaskBars Nothing found!");
            }
            else
            {
                Utility.traceStatus("Screen.PrimaryScreen.Bounds.Equals(Screen.PrimaryScreen.WorkingArea): " + Screen.PrimaryScreen.Bounds);
            }
        }

    }
}
