/*
 * Exercises the main window and settings dialog: the single-instance guard, the slot list and its
 * icons, token information rows and login menu items, and number formatting. It also covers tab
 * refresh with history, closing, persisted settings with autorun and upgrade, the PIN
 * character-set check, the property file helpers and error texts. Most tests open a MainForm from
 * the shared SoftHsmFixture and reach private handlers, controls and fields by name, through the
 * Reflect helpers or plain reflection with the Private flags. AppSettings.Default, the fixture's
 * token manager, the autorun flag and XDG_DATA_HOME outlive a single test, so the tests that
 * change them set them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DradaLor.Properties;
using Microsoft.Win32;
using Net.Sf;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Wrapper;
using Xunit;
using static DradaLor.Tests.Reflect;
using static DradaLor.Tests.SoftHsmFixture;

namespace DradaLor.Tests
{
    [Collection("SoftHSM")]
    public class MainWindowTests
    {
        /// <summary>
        /// One flag set covers both the static members read below, AcquireSingleInstance and
        /// AutorunRegistryPath, and the instance field exiting.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private readonly SoftHsmFixture fixture;

        public MainWindowTests(SoftHsmFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void SecondStartIsRefused()
        {
            // In one process, the first call must succeed and the second must be refused, so the
            // guard stays held after a successful call.
            var acquire = typeof(Program).GetMethod("AcquireSingleInstance", Private);
            Assert.True((bool)acquire.Invoke(null, null));
            Assert.False((bool)acquire.Invoke(null, null));
        }

        [Fact]
        public void SlotListShowsTokenWithImageForItsState()
        {
            var token = fixture.NewToken("main-slots");
            using (var form = fixture.NewMainForm())
            {
                // The manager is refreshed first so its slots include the token just created;
                // RefreshSlots then builds one list item per slot, tagged with its Slot and
                // showing the token label.
                fixture.TokenManager.Refresh();
                Call(form, "RefreshSlots");
                var items = Field<ListView>(form, "lvSlots").Items.Cast<ListViewItem>().ToList();
                var item = items.Single(i => i.Text == "main-slots");
                var slot = (Slot)item.Tag;
                Assert.Equal(fixture.TokenManager.Slots.Length, items.Count);
                // The new token's slot is expected to be the manager's selected slot after the
                // refresh.
                Assert.Same(slot, fixture.TokenManager.SelectedSlot);

                var images = Field<ImageList>(form, "imageListSlots").Images;
                // Maps the image index chosen for the slot to the image's key. Logged out and idle
                // gives "token_locked_normal.png", and hovered gives "token_locked_hover.png".
                // Logged in and selected gives "token_unlocked_selected.png".
                Func<bool, bool, string> imageKey = (hover, selected) => images.Keys[(int)Call(form, "GetSlotImageIndex", slot, hover, selected)];
                Assert.Equal("token_locked_normal.png", imageKey(false, false));
                Assert.Equal("token_locked_hover.png", imageKey(true, false));
                token.Login(Secure(UserPin));
                Assert.Equal("token_unlocked_selected.png", imageKey(false, true));
                token.Logout();
            }
        }

        [Fact]
        public void TokenInfoAndLoginItemsFollowTheToken()
        {
            var token = fixture.NewToken("main-info");
            using (var form = fixture.NewMainForm())
            {
                Call(form, "RefreshSelectedTab");
                // Each row holds the field name in its first subitem and the value in its second;
                // the dictionary looks rows up by resource name and would throw on a repeated
                // name.
                var rows = Field<ListView>(form, "lvSlotToken").Items.Cast<ListViewItem>()
                    .ToDictionary(i => i.SubItems[0].Text, i => i.SubItems[1].Text);
                Assert.Equal("main-info", rows[Resources.Label]);
                Assert.Equal(token.TokenInfo.SerialNumber, rows[Resources.TokenSerialNumber]);
                Assert.Equal(Resources.Unknown, rows[Resources.TotalPublicMemory]);
                // Before login, the login item is enabled and the Keys tab logout item disabled.
                // After login and another refresh, the data login item turns off and the history
                // logout item on.
                Assert.True(Field<ToolStripMenuItem>(form, "loginMenuItem").Enabled);
                Assert.False(Field<ToolStripMenuItem>(form, "keysLogoutMenuItem").Enabled);

                token.Login(Secure(UserPin));
                Call(form, "RefreshSelectedTab");
                Assert.False(Field<ToolStripMenuItem>(form, "dataLoginMenuItem").Enabled);
                Assert.True(Field<ToolStripMenuItem>(form, "miHistoryLogout").Enabled);
                token.Logout();
            }
        }

        [Fact]
        public void TokenFiguresShowUnknownAndUnlimited()
        {
            // FormatMemory shows CK_UNAVAILABLE_INFORMATION as Unknown and 2048 as "2 " plus the
            // short kilobyte unit (2048 / 1024). FormatCount shows 0 as Unlimited only when its
            // flag is true, as "0" otherwise, and the unavailable value as Unknown even with the
            // flag set.
            Assert.Equal(Resources.Unknown, MainForm.FormatMemory(PKCS11Constants.CK_UNAVAILABLE_INFORMATION));
            Assert.Equal("2 " + Resources.Kilobyte_Short, MainForm.FormatMemory(2048));
            Assert.Equal(Resources.Unlimited, MainForm.FormatCount(0, true));
            Assert.Equal("0", MainForm.FormatCount(0, false));
            Assert.Equal(Resources.Unknown, MainForm.FormatCount(PKCS11Constants.CK_UNAVAILABLE_INFORMATION, true));
        }

        [Fact]
        public void ShownTabIsRefreshed()
        {
            var token = fixture.NewToken("main-tabs");
            // The wrong PIN must fail the login; the history tab is then expected to list that
            // failure as a user access violation event.
            Assert.Throws<TokenException>(() => token.Login(Secure("0000")));
            using (var form = fixture.NewMainForm())
            {
                var tabs = Field<TabControl>(form, "mainTabControl");
                // The tab is chosen and the handler called directly, running the refresh that
                // switching tabs triggers.
                tabs.SelectedTab = Field<TabPage>(form, "historyTab");
                Call(form, "mainTabControl_SelectedIndexChanged", tabs, EventArgs.Empty);
                Assert.Contains(Field<ListView>(form, "lvHistory").Items.Cast<ListViewItem>(),
                    i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text == Resources.HistoryEvent_UserAccessViolation));
            }
        }

        [Fact]
        public void ClosingTheWindowHidesItUntilExit()
        {
            using (var form = fixture.NewMainForm())
            {
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // While exiting is false, a user close is cancelled; once the field is set, the
                // same close goes through.
                Call(form, "MainForm_FormClosing", form, closing);
                Assert.True(closing.Cancel);

                typeof(MainForm).GetField("exiting", Private).SetValue(form, true);
                closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Call(form, "MainForm_FormClosing", form, closing);
                Assert.False(closing.Cancel);
            }
        }

        [Fact]
        public void SettingsAreSavedAndHandedToTheTokenManager()
        {
            var settings = AppSettings.Default;
            var before = settings.MinPinLength;
            using (var form = fixture.NewMainForm())
            using (var settingsForm = new SettingsForm(fixture.TokenManager, settings, form))
            {
                Call(settingsForm, "LoadSettings");
                Field<NumericUpDown>(settingsForm, "numPinLen").Value = 7;
                Field<CheckBox>(settingsForm, "cbRemoveCertificates").Checked = true;
                // SaveSettings must write the length to AppSettings and also pass the
                // remove-certificates choice to the token manager; the next assertions check each
                // separately.
                Call(settingsForm, "SaveSettings");
                Assert.Equal(7, settings.MinPinLength);
                Assert.True(fixture.TokenManager.RemoveCertificatesIfTokenRemoved);
                settings.MinPinLength = before;
                settings.RemoveCertificates = fixture.TokenManager.RemoveCertificatesIfTokenRemoved = false;
                settings.Save();
            }

            // The private registry path is read so the test looks where AutorunHelper writes, and
            // CreateSubKey makes sure the key exists before it is opened. Enabling autorun must
            // leave a value named DradaLor holding the quoted assembly path followed by "
            // /minimized".
            var runPath = (string)typeof(AutorunHelper).GetField("AutorunRegistryPath", Private).GetValue(null);
            Registry.CurrentUser.CreateSubKey(runPath).Dispose();
            AutorunHelper.IsAutorunning = true;
            using (var run = Registry.CurrentUser.OpenSubKey(runPath))
                Assert.Equal("\"" + typeof(Program).Assembly.Location + "\" /minimized", run.GetValue("DradaLor"));
            AutorunHelper.IsAutorunning = false;

            var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Upgrade runs with XDG_DATA_HOME pointed at a new folder name under the temp path.
            // The finally puts the old value back, and SetEnvironmentVariable with null deletes
            // the variable if it was unset before. Reload then discards in-memory values by
            // re-reading the stored settings.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                settings.Upgrade();
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                settings.Reload();
            }
        }

        [Fact]
        public void SettingsWithoutPinCharacterSetStayOpenUntilValidSave()
        {
            var settings = AppSettings.Default;
            using (var form = fixture.NewMainForm())
            using (var settingsForm = new SettingsForm(fixture.TokenManager, settings, form))
            {
                // The four character-set boxes in this order, so sets[2] is the digits box that is
                // checked later.
                var sets = new[] { "cbLowerLetters", "cbCapitalLetters", "cbDigits", "cbNonAlphaNumeric" }
                    .Select(name => Field<CheckBox>(settingsForm, name)).ToArray();
                var save = Field<Button>(settingsForm, "btnSave");
                var keptOpen = false;
                // Windows Forms timers tick on the UI thread inside whatever message loop is
                // running, so they can close windows and click buttons while ShowDialog or
                // PerformClick is blocking.
                var warning = new Timer { Interval = 300 };
                warning.Tick += (s, e) =>
                {
                    warning.Stop();
                    // Closes the newest open form that is neither the dialog nor the main window,
                    // which is the warning the first save is expected to show.
                    Application.OpenForms.Cast<Form>().Last(f => f != settingsForm && f != form).Close();
                };
                var valid = new Timer { Interval = 300 };
                valid.Tick += (s, e) =>
                {
                    valid.Stop();
                    // Runs after the first save has returned: the settings form must still be
                    // visible with the length of 7 unsaved. Checking digits makes the sets valid,
                    // and the second save is expected to close the dialog, which lets ShowDialog
                    // return.
                    keptOpen = settingsForm.Visible;
                    Assert.NotEqual(7, settings.MinPinLength);
                    sets[2].Checked = true;
                    save.PerformClick();
                };
                // BeginInvoke posts these steps to run once the dialog's message loop is going.
                // With every set unchecked, the first save is invalid. The warning timer starts
                // before the click because PerformClick does not return while a modal window it
                // opened is still up; the valid timer starts only afterwards.
                settingsForm.Shown += (s, e) => settingsForm.BeginInvoke((Action)(() =>
                {
                    foreach (var set in sets)
                        set.Checked = false;
                    Field<NumericUpDown>(settingsForm, "numPinLen").Value = 7;
                    warning.Start();
                    save.PerformClick();
                    valid.Start();
                }));
                settingsForm.ShowDialog(form);
                warning.Dispose();
                valid.Dispose();
                Assert.True(keptOpen);
                Assert.Equal(7, settings.MinPinLength);
                Assert.True(settings.PinMustContainsDigits);
                // Reload re-reads the stored settings, so 7 after it shows the save was persisted
                // and not only held in memory; Reset then puts the defaults back.
                settings.Reload();
                Assert.Equal(7, settings.MinPinLength);
                settings.Reset();
            }
        }

        [Fact]
        public void UtmPropertyFileKeepsOtherLinesAndUpdatesValues()
        {
            var file = Path.GetTempFileName();
            // Input lines are a comment, a=1, a value that itself contains '=', and an empty line.
            File.WriteAllLines(file, new[] { "# comment", "a=1", "b=x=y", "" });
            var props = SettingsForm.ParsePropertyFile(file);
            SettingsForm.AddOrUpdateProperty(props, "a", "2");
            SettingsForm.AddOrUpdateProperty(props, "c", "3");
            SettingsForm.WriteToFile(file, props);
            // a is updated in place to 2, b keeps everything after its first '=', and c is
            // appended; the comment and the empty line are not written back.
            Assert.Equal(new[] { "a=2", "b=x=y", "c=3" }, File.ReadAllLines(file));

            // A second "a=" line repeats a key, and parsing such a file must throw.
            File.AppendAllText(file, "a=4\n");
            Assert.ThrowsAny<Exception>(() => SettingsForm.ParsePropertyFile(file));
            File.Delete(file);
        }

        [Fact]
        public void ErrorTextsNameTheTokenError()
        {
            // A PIN error gets its own text inside TokenErrorMessage, while a return code without
            // one, such as CKR_KEY_SIZE_RANGE, falls back to the enum name in the same frame.
            Assert.Equal(string.Format(Resources.TokenErrorMessage, Resources.PinIncorrectMessage),
                ErrorMessagesHelper.GetErrorMessage(new TokenException(CKR.CKR_PIN_INCORRECT)));
            Assert.Equal(string.Format(Resources.TokenErrorMessage, CKR.CKR_KEY_SIZE_RANGE.ToString()),
                ErrorMessagesHelper.GetErrorMessage(new TokenException(CKR.CKR_KEY_SIZE_RANGE)));
            // An unsupported certificate maps to its fixed resource text, ignoring the exception
            // message, while another exception type keeps its own message.
            Assert.Equal(Resources.UnsupportedCertificateMessage,
                ErrorMessagesHelper.GetErrorMessage(new UnsupportedCertificateException("x")));
            Assert.Equal("plain", ErrorMessagesHelper.GetErrorMessage(new InvalidOperationException("plain")));
        }
    }
}
