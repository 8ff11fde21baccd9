/*
 * Main window: a custom-drawn list of token slots on the left, and tabs that show the selected
 * slot's data. A tray icon keeps the program alive while the window is hidden. TokenManager's
 * SlotsChanged triggers RefreshSlots, which rebuilds the list and restores the selection.
 * Selecting a slot goes through SelectSlot to RefreshSelectedTab, which reloads only the visible
 * tab. Start-up work runs once, from Load or from SetVisibleCore when the program starts
 * minimized. Closing the window by the user only hides it; the tray Exit command really closes it
 * and disposes the token manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using DradaLor.Controls;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Wrapper;
using NLog;

namespace DradaLor
{
    /// <summary>Главное окно программы</summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Indexes into imageListSlots, grouped in threes (normal, hover, selected) for each slot
        /// kind and state. GetSlotImageIndex depends on every Hower index being Normal+1 and every
        /// Selected index being Normal+2.
        /// </summary>
        private const int CardNormalEmptySlotImage = 0;
        private const int CardHowerEmptySlotImage = 1;
        private const int CardSelectedEmptySlotImage = 2;
        private const int CardNormalUnknownSlotImage = 3;
        private const int CardHowerUnknownSlotImage = 4;
        private const int CardSelectedUnknownSlotImage = 5;
        private const int CardNormalLockedSlotImage = 6;
        private const int CardHowerLockedSlotImage = 7;
        private const int CardSelectedLockedSlotImage = 8;
        private const int CardNormalUnlockedSlotImage = 9;
        private const int CardHowerUnlockedSlotImage = 10;
        private const int CardSelectedUnlockedSlotImage = 11;
        private const int TokenNormalLockedSlotImage = 12;
        private const int TokenHowerLockedSlotImage = 13;
        private const int TokenSelectedLockedSlotImage = 14;
        private const int TokenNormalUnlockedSlotImage = 15;
        private const int TokenHowerUnlockedSlotImage = 16;
        private const int TokenSelectedUnlockedSlotImage = 17;
        private const int TokenNormalEmptySlotImage = 18;
        private const int TokenHowerEmptySlotImage = 19;
        private const int TokenSelectedEmptySlotImage = 20;
        private const int DorsarioTokenNormalLockedSlotImage = 21;
        private const int DorsarioTokenHowerLockedSlotImage = 22;
        private const int DorsarioTokenSelectedLockedSlotImage = 23;
        private const int DorsarioTokenNormalUnlockedSlotImage = 24;
        private const int DorsarioTokenHowerUnlockedSlotImage = 25;
        private const int DorsarioTokenSelectedUnlockedSlotImage = 26;
        private const int DorsarioTokenNormalEmptySlotImage = 27;
        private const int DorsarioTokenHowerEmptySlotImage = 28;
        private const int DorsarioTokenSelectedEmptySlotImage = 29;

        /// <summary>
        /// Static, so the static helpers in the other parts of MainForm log through it as well.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Designer-created container, disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ImageList imageListSlots;
        private ImageList containersImageList;
        private ImageList tabsImageList;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip trayContextMenu;
        private ToolStripMenuItem showTrayMenuItem;
        private ToolStripMenuItem hideTrayMenuItem;
        private ToolStripMenuItem exitTrayMenuItem;
        private ContextMenuStrip copyParameterContextMenu;
        private ToolStripMenuItem copyAllMenuItem;
        private ToolStripMenuItem copyValueMenuItem;
        private PictureBox pictureBox1;
        private Panel headerPanel;
        private ImageButton ibtnSettings;
        private Panel mainPanel;
        private Panel contentPanel;
        private TabControl mainTabControl;
        private TabPage tokenTab;
        private TableLayoutPanel tokenTablePanel;
        private Panel menuTokenPanel;
        private MenuStrip menuToken;
        private ToolStripMenuItem loginMenuItem;
        private ToolStripMenuItem logoutMenuItem;
        private ToolStripMenuItem initTokenMenuItem;
        private ToolStripMenuItem clearTokenMenuItem;
        private ToolStripMenuItem changePinMenuItem;
        private ToolStripMenuItem unlockPinMenuItem;
        private ToolStripMenuItem enrollFingerprintsMenuItem;
        private Label lbNoToken;
        private Panel slotTokenPanel;
        private PictureBox pbNoToken;
        private ListView lvSlotToken;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TabPage dataTab;
        private TableLayoutPanel dataTablePanel;
        private MenuStrip menuData;
        private ToolStripMenuItem dataLoginMenuItem;
        private ToolStripMenuItem dataLogoutMenuItem;
        private ToolStripMenuItem refreshDataMenuItem;
        private ToolStripMenuItem addNewDataMenuItem;
        private ToolStripMenuItem editDataMenuItem;
        private ToolStripMenuItem deleteDataMenuItem;
        private ListView lvData;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader11;
        private TabPage containersTab;
        private TableLayoutPanel containersTablePanel;
        private MenuStrip menuContainers;
        private ToolStripMenuItem containersLoginMenuItem;
        private ToolStripMenuItem containersLogoutMenuItem;
        private ToolStripMenuItem refreshContainersMenuItem;
        private ToolStripMenuItem addContainerMenuItem;
        private ToolStripMenuItem viewContainerMenuItem;
        private ToolStripMenuItem renameContainerMenuItem;
        private ToolStripMenuItem deleteContainerMenuItem;
        private ToolStripMenuItem extendContainerMenuItem;
        private NoDoubleClickExpandingTreeView tvContainers;
        private TabPage keysTab;
        private TableLayoutPanel keysTablePanel;
        private MenuStrip menuKeys;
        private ToolStripMenuItem keysLoginMenuItem;
        private ToolStripMenuItem keysLogoutMenuItem;
        private ToolStripMenuItem refreshKeysMenuItem;
        private ToolStripMenuItem storeKeyMenuItem;
        private ToolStripMenuItem generateKeyMenuItem;
        private ToolStripMenuItem generateKeyPairMenuItem;
        private ToolStripMenuItem viewKeyMenuItem;
        private ToolStripMenuItem deleteKeyMenuItem;
        private ToolStripMenuItem certificateRequestMenuItem;
        private NoDoubleClickExpandingTreeView tvKeys;
        private TabPage certificatesTab;
        private TableLayoutPanel certificatesTablePanel;
        private MenuStrip menuCertificates;
        private ToolStripMenuItem certificatesLoginMenuItem;
        private ToolStripMenuItem certificatesLogoutMenuItem;
        private ToolStripMenuItem refreshCertificatesMenuItem;
        private ToolStripMenuItem addCertificateMenuItem;
        private ToolStripMenuItem viewCertificateMenuItem;
        private ToolStripMenuItem deleteCertificateMenuItem;
        private NoDoubleClickExpandingTreeView tvCertificates;
        private TabPage toolsTab;
        private ToolsTabControl toolsTabControl;
        private TabPage historyTab;
        private TableLayoutPanel tableLayoutPanelHistory;
        private ListView lvHistory;
        private ColumnHeader chTime;
        private ColumnHeader chEvent;
        private ColumnHeader chSource;
        private MenuStrip menuHistory;
        private ToolStripMenuItem miHistoryLogin;
        private ToolStripMenuItem miHistoryLogout;
        private ToolStripMenuItem miHistoryUpdate;
        private Panel slotsPanel;
        private DoubleBufferedListView lvSlots;

        /// <summary>
        /// Disposed by this form in MainForm_FormClosed.
        /// </summary>
        private readonly TokenManager tokenManager;
        private readonly AppSettings settings;

        /// <summary>Запуск свёрнутым в трей (/minimized)</summary>
        private bool startMinimized;
        /// <summary>
        /// Makes Initialize run only once, whether it is reached through Load or through
        /// SetVisibleCore.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Set only by the tray Exit command; while false, a user close is turned into hiding.
        /// </summary>
        private bool exiting;

        /// <summary>Индекс слота под указателем мыши</summary>
        private int hoverSlotIndex = -1;

        /// <summary>
        /// Null when no slot is selected or the selected slot holds no token.
        /// </summary>
        private Token SelectedToken
        {
            get { return tokenManager.SelectedSlot?.Token; }
        }

        /// <summary>
        /// Only events are wired here; the token manager is started later in Initialize.
        /// settings.RemoveCertificates is copied into the manager once, at construction.
        /// </summary>
        public MainForm(TokenManager tokenManager, AppSettings settings, bool startMinimized)
        {
            this.tokenManager = tokenManager;
            this.settings = settings;
            this.startMinimized = startMinimized;
            InitializeComponent();
            toolsTabControl.TokenManager = tokenManager;
            tokenManager.RemoveCertificatesIfTokenRemoved = settings.RemoveCertificates;
            tokenManager.SlotsChanged += tokenManager_SlotsChanged;
        }

        private void tokenManager_SlotsChanged(object sender, EventArgs e)
        {
            RefreshSlots();
        }

        /// <summary>
        /// Detaching from SlotsChanged stops later events from calling RefreshSlots on a disposed
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tokenManager.SlotsChanged -= tokenManager_SlotsChanged;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// On the first visibility change of a minimized start, the window is kept hidden. Load
        /// only fires when the form is first shown, so the handle is created and Initialize runs
        /// here instead. The flag is cleared so later Show calls behave normally.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (startMinimized)
            {
                startMinimized = false;
                value = false;
                if (!IsHandleCreated)
                    CreateHandle();
                Initialize();
            }
            base.SetVisibleCore(value);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// The tray icon is made visible first, so a window that starts hidden is still reachable.
        /// InitializeNotices subscribes to TokenConnected before tokenManager.Start is called.
        /// </summary>
        private void Initialize()
        {
            if (initialized)
                return;
            initialized = true;
            notifyIcon.Icon = Resources.notifyIcon;
            notifyIcon.Visible = true;
            InitializeNotices();
            tokenManager.Start();
            RefreshSlots();
        }

        #region Слоты

        /// <summary>Перестраивает список слотов, сохраняя выбор</summary>
        private void RefreshSlots()
        {
            // The previously selected slot is remembered so the same slot object can be selected
            // again after the rebuild.
            var selected = tokenManager.SelectedSlot;
            lvSlots.BeginUpdate();
            lvSlots.Items.Clear();
            foreach (var slot in tokenManager.Slots)
            {
                var item = new ListViewItem(GetSlotCaption(slot)) { Tag = slot, ToolTipText = GetSlotDescription(slot) };
                lvSlots.Items.Add(item);
            }
            lvSlots.EndUpdate();

            // Preference order: the same slot object as before, else the first slot with a token,
            // else the first slot. For example, with slots A (empty) and B (token) after the old
            // selection vanished, B is chosen.
            var selectedItem = lvSlots.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == selected)
                ?? lvSlots.Items.Cast<ListViewItem>().FirstOrDefault(i => ((Slot)i.Tag).Token != null)
                ?? lvSlots.Items.Cast<ListViewItem>().FirstOrDefault();
            if (selectedItem != null)
                selectedItem.Selected = true;
            // When the previous slot is picked again, or the list is empty, SelectSlot is called
            // directly with the previous slot, which may be null. Another pick reaches SelectSlot
            // through lvSlots_SelectedIndexChanged.
            if (selectedItem == null || selectedItem.Tag == selected)
                SelectSlot(selected);
        }

        /// <summary>
        /// A slot whose information cannot be read gets the Unknown text, so one failing slot does
        /// not stop the list from being built.
        /// </summary>
        private static string GetSlotDescription(Slot slot)
        {
            try
            {
                return slot.SlotInfo.SlotDescription;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return Resources.Unknown;
            }
        }

        /// <summary>
        /// An empty slot is captioned NoCard, and a token with an empty label is captioned with the
        /// slot description; errors produce Unknown.
        /// </summary>
        private static string GetSlotCaption(Slot slot)
        {
            try
            {
                var token = slot.Token;
                if (token == null)
                    return Resources.NoCard;
                var label = token.TokenInfo.Label;
                return string.IsNullOrEmpty(label) ? slot.SlotInfo.SlotDescription : label;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return Resources.Unknown;
            }
        }

        /// <summary>Свой токен узнаётся по модели</summary>
        private static bool IsDorsarioToken(string model)
        {
            // A case-insensitive prefix match against Resources.DorsarioTokenUsb; a null model
            // never matches.
            return model != null && model.StartsWith(Resources.DorsarioTokenUsb, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Картинка слота: вид (считыватель, токен, свой токен), состояние и выделение</summary>
        private int GetSlotImageIndex(Slot slot, bool hover, bool selected)
        {
            // Selection wins over hover: selected adds 2, hover alone adds 1.
            int offset = selected ? 2 : hover ? 1 : 0;
            bool card;
            bool dorsario;
            Token token;
            try
            {
                var slotInfo = slot.SlotInfo;
                // A hardware slot with a removable device is drawn as a card reader.
                card = slotInfo.IsHardwareSlot && slotInfo.IsRemovableDevice;
                dorsario = IsDorsarioToken(slotInfo.SlotDescription);
                token = slot.Token;
            }
            catch (Exception e)
            {
                logger.Error(e);
                // An unreadable slot is drawn with the unknown-card image, still offset for hover
                // or selection.
                return CardNormalUnknownSlotImage + offset;
            }

            if (token == null)
                return (card ? CardNormalEmptySlotImage : dorsario ? DorsarioTokenNormalEmptySlotImage : TokenNormalEmptySlotImage) + offset;

            bool loggedIn;
            try
            {
                // With a token present, the token's model replaces the slot description as the
                // basis for the IsDorsarioToken check.
                dorsario = IsDorsarioToken(token.TokenInfo.Model);
                loggedIn = token.IsLoggedIn;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CardNormalUnknownSlotImage + offset;
            }

            // The IsDorsarioToken kind takes precedence over card. For example, a logged-in card
            // token that is hovered gives CardNormalUnlockedSlotImage (9) + 1 = 10.
            if (dorsario)
                return (loggedIn ? DorsarioTokenNormalUnlockedSlotImage : DorsarioTokenNormalLockedSlotImage) + offset;
            if (card)
                return (loggedIn ? CardNormalUnlockedSlotImage : CardNormalLockedSlotImage) + offset;
            return (loggedIn ? TokenNormalUnlockedSlotImage : TokenNormalLockedSlotImage) + offset;
        }

        /// <summary>
        /// Owner-drawn item: the background is filled white, the image is centred 2 pixels from the
        /// top, and the caption wraps below it with an ellipsis when it is too long.
        /// </summary>
        private void lvSlots_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            var slot = (Slot)e.Item.Tag;
            var image = imageListSlots.Images[GetSlotImageIndex(slot, e.ItemIndex == hoverSlotIndex, e.Item.Selected)];
            e.Graphics.FillRectangle(Brushes.White, e.Bounds);
            e.Graphics.DrawImage(image, e.Bounds.Left + (e.Bounds.Width - image.Width) / 2, e.Bounds.Top + 2, image.Width, image.Height);
            var textBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + image.Height + 4, e.Bounds.Width, e.Bounds.Height - image.Height - 4);
            TextRenderer.DrawText(e.Graphics, e.Item.Text, lvSlots.Font, textBounds, Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// Events with no selected item, such as during a change of selection, are ignored so the
        /// current slot stays selected.
        /// </summary>
        private void lvSlots_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvSlots.SelectedItems.Count == 0)
                return;
            SelectSlot((Slot)lvSlots.SelectedItems[0].Tag);
        }

        private void SelectSlot(Slot slot)
        {
            // The slot list is redrawn because the selected and unselected images differ.
            tokenManager.SelectedSlot = slot;
            lvSlots.Invalidate();
            RefreshSelectedTab();
        }

        private void Invalidate_lvSlots(object sender, EventArgs e)
        {
            lvSlots.Invalidate();
        }

        private void lvSlots_SizeChanged(object sender, EventArgs e)
        {
            lvSlots.Invalidate();
        }

        private void lvSlots_KeyUp(object sender, KeyEventArgs e)
        {
            // F5 asks the token manager to rescan; the list itself is rebuilt through its
            // SlotsChanged event.
            if (e.KeyCode == Keys.F5)
                tokenManager.Refresh();
        }

        /// <summary>
        /// Redraws only when the item under the pointer changes; empty space gives -1, so no item
        /// is drawn as hovered.
        /// </summary>
        private void lvSlots_MouseMove(object sender, MouseEventArgs e)
        {
            var item = lvSlots.GetItemAt(e.X, e.Y);
            int index = item != null ? item.Index : -1;
            if (index == hoverSlotIndex)
                return;
            hoverSlotIndex = index;
            lvSlots.Invalidate();
        }

        #endregion

        #region Вкладки

        private void mainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSelectedTab();
        }

        /// <summary>Обновляет показанную вкладку для выбранного слота</summary>
        private void RefreshSelectedTab()
        {
            // Login menu states are updated before any tab reloads. Only the visible tab is
            // refreshed, by calling that tab's own refresh handler.
            UpdateLoginMenuItems();
            var tab = mainTabControl.SelectedTab;
            if (tab == tokenTab)
                RefreshTokenInfo();
            else if (tab == dataTab)
                refreshDataMenuItem_Click(this, EventArgs.Empty);
            else if (tab == containersTab)
                refreshContainersMenuItem_Click(this, EventArgs.Empty);
            else if (tab == keysTab)
                refreshKeysMenuItem_Click(this, EventArgs.Empty);
            else if (tab == certificatesTab)
                refreshCertificatesMenuItem_Click(this, EventArgs.Empty);
            else if (tab == toolsTab)
                toolsTabControl.RefreshContent();
            else if (tab == historyTab)
                miHistoryUpdate_Click(this, EventArgs.Empty);
        }

        /// <summary>Выполнен ли вход на выбранный токен (false без токена и при ошибке)</summary>
        private bool IsSelectedTokenLoggedIn()
        {
            try
            {
                return SelectedToken?.IsLoggedIn ?? false;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return false;
            }
        }

        private void UpdateLoginMenuItems()
        {
            var token = SelectedToken;
            bool loggedIn = IsSelectedTokenLoggedIn();
            // Each tab carries its own login, logout and refresh items, and they are kept in step.
            // Login requires a token and no session, logout requires a session, and refresh
            // requires only a token.
            foreach (var item in new[] { loginMenuItem, dataLoginMenuItem, containersLoginMenuItem, keysLoginMenuItem, certificatesLoginMenuItem, miHistoryLogin })
                item.Enabled = token != null && !loggedIn;
            foreach (var item in new[] { logoutMenuItem, dataLogoutMenuItem, containersLogoutMenuItem, keysLogoutMenuItem, certificatesLogoutMenuItem, miHistoryLogout })
                item.Enabled = token != null && loggedIn;
            foreach (var item in new[] { refreshDataMenuItem, refreshContainersMenuItem, refreshKeysMenuItem, refreshCertificatesMenuItem, miHistoryUpdate })
                item.Enabled = token != null;
        }

        #endregion

        #region Сведения о слоте и токене

        private void RefreshTokenInfo()
        {
            var slot = tokenManager.SelectedSlot;
            var token = SelectedToken;
            // The list is cleared before filling. If reading token data fails halfway, the rows
            // added so far stay and the error is only logged.
            lvSlotToken.BeginUpdate();
            lvSlotToken.Items.Clear();
            try
            {
                if (slot != null)
                    FillTokenInfo(slot, token);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            lvSlotToken.EndUpdate();
            lvSlotToken.Visible = token != null;
            lbNoToken.Visible = token == null;
            pbNoToken.Visible = token == null;
            UpdateTokenMenuItems();
        }

        /// <summary>
        /// Declared here and implemented in the token partial of MainForm, where it enables the
        /// token-tab commands.
        /// </summary>
        partial void UpdateTokenMenuItems();

        /// <summary>
        /// Slot rows are always added; token rows follow only when a token is present.
        /// </summary>
        private void FillTokenInfo(Slot slot, Token token)
        {
            var slotInfo = slot.SlotInfo;
            AddTokenInfoHeader(Resources.Slot);
            AddTokenInfoRow(Resources.SlotDescription, slotInfo.SlotDescription);
            AddTokenInfoRow(Resources.SlotID, slot.SlotId.ToString());
            if (token == null)
                return;

            var info = token.TokenInfo;
            AddTokenInfoHeader(Resources.Token);
            AddTokenInfoRow(Resources.Label, info.Label);
            AddTokenInfoRow(Resources.Model, info.Model);
            AddTokenInfoRow(Resources.TokenManufacturerID, info.ManufacturerId);
            AddTokenInfoRow(Resources.TokenSerialNumber, info.SerialNumber);
            AddTokenInfoRow(Resources.TokenHardwareVersion, info.HardwareVersion?.ToString());
            AddTokenInfoRow(Resources.TokenFirmwareVersion, info.FirmwareVersion?.ToString());
            AddTokenInfoRow(Resources.TotalPublicMemory, FormatMemory(info.TotalPublicMemory));
            AddTokenInfoRow(Resources.FreePublicMemory, FormatMemory(info.FreePublicMemory));
            AddTokenInfoRow(Resources.TotalPrivateMemory, FormatMemory(info.TotalPrivateMemory));
            AddTokenInfoRow(Resources.FreePrivateMemory, FormatMemory(info.FreePrivateMemory));
            AddTokenInfoRow(Resources.MinPinLen, FormatCount(info.MinPinLen, false));
            AddTokenInfoRow(Resources.MaxPinLen, FormatCount(info.MaxPinLen, false));
            AddTokenInfoRow(Resources.SessionCount, FormatCount(info.SessionCount, false));
            AddTokenInfoRow(Resources.MaxSessionCount, FormatCount(info.MaxSessionCount, true));
        }

        /// <summary>
        /// CK_UNAVAILABLE_INFORMATION becomes Unknown. Other values are shown in kilobytes with at
        /// most one decimal: 32768 gives "32" and 1536 gives "1.5" (with the current culture's
        /// separator) before the unit.
        /// </summary>
        internal static string FormatMemory(ulong bytes)
        {
            if (bytes == PKCS11Constants.CK_UNAVAILABLE_INFORMATION)
                return Resources.Unknown;
            return string.Format("{0:0.#} {1}", bytes / 1024.0, Resources.Kilobyte_Short);
        }

        /// <summary>Число из сведений о токене; для предельных счётчиков 0 означает «без ограничений»</summary>
        internal static string FormatCount(ulong value, bool zeroIsUnlimited)
        {
            // Only MaxSessionCount passes true; for PIN lengths and SessionCount, 0 is printed as
            // the number 0.
            if (value == PKCS11Constants.CK_UNAVAILABLE_INFORMATION)
                return Resources.Unknown;
            if (zeroIsUnlimited && value == PKCS11Constants.CK_EFFECTIVELY_INFINITE)
                return Resources.Unlimited;
            return value.ToString();
        }

        private void AddTokenInfoHeader(string text)
        {
            // Headers carry an empty second column so the copy commands can always read
            // SubItems[1].
            var item = new ListViewItem(new[] { text, string.Empty });
            item.Font = new Font(lvSlotToken.Font, FontStyle.Bold);
            lvSlotToken.Items.Add(item);
        }

        private void AddTokenInfoRow(string name, string value)
        {
            // A null value becomes an empty string, which the copy commands then treat as nothing
            // to copy.
            lvSlotToken.Items.Add(new ListViewItem(new[] { name, value ?? string.Empty }));
        }

        private void lvSlotToken_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
                copyValueMenuItem_Click(sender, EventArgs.Empty);
        }

        private void lvSlotToken_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                copyParameterContextMenu.Show(lvSlotToken, e.Location);
        }

        /// <summary>
        /// Copies every row as name, tab, value, header rows included. Clipboard.SetText rejects
        /// empty text, so an empty list leaves the clipboard untouched.
        /// </summary>
        private void copyAllMenuItem_Click(object sender, EventArgs e)
        {
            var text = new StringBuilder();
            foreach (ListViewItem item in lvSlotToken.Items)
                text.AppendLine(item.SubItems[0].Text + "\t" + item.SubItems[1].Text);
            if (text.Length > 0)
                Clipboard.SetText(text.ToString());
        }

        /// <summary>
        /// Copies only the value of the first selected row; header rows have empty values and are
        /// skipped.
        /// </summary>
        private void copyValueMenuItem_Click(object sender, EventArgs e)
        {
            if (lvSlotToken.SelectedItems.Count == 0)
                return;
            var value = lvSlotToken.SelectedItems[0].SubItems[1].Text;
            if (value.Length > 0)
                Clipboard.SetText(value);
        }

        #endregion

        #region Вход и выход

        private void loginMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            // Declared outside the try so the finally block can wipe the PIN whether the login
            // succeeds, fails or is cancelled.
            SecureString pin = null;
            try
            {
                using (var dialog = new PinForm(token.TokenInfo.UserPinFinalTry))
                {
                    // Cancelling returns after the finally block runs, skipping the redraw and tab
                    // refresh below.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    pin = dialog.Pin;
                }
                token.Login(pin);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            finally
            {
                pin?.Dispose();
            }
            // The slot image switches between locked and unlocked, so the list is redrawn.
            lvSlots.Invalidate();
            RefreshSelectedTab();
        }

        private void logoutMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                token.Logout();
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            lvSlots.Invalidate();
            RefreshSelectedTab();
        }

        #endregion

        /// <summary>Показывает ошибку в понятном пользователю виде</summary>
        private void ShowError(Exception exception)
        {
            // The exception is logged in full; the user sees the text from
            // ErrorMessagesHelper.GetErrorMessage.
            logger.Error(exception);
            MessageBox.Show(this, ErrorMessagesHelper.GetErrorMessage(exception), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private bool ConfirmAreYouSure()
        {
            return MessageBox.Show(this, Resources.AreYouSure, Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            using (var form = new SettingsForm(tokenManager, settings, this))
                form.ShowDialog(this);
        }

        #region Трей

        private void ShowWindow()
        {
            // Show alone does not restore a minimized window, so the state is reset before
            // activating it.
            Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                ShowWindow();
        }

        private void showTrayMenuItem_Click(object sender, EventArgs e)
        {
            ShowWindow();
        }

        private void hideTrayMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void exitTrayMenuItem_Click(object sender, EventArgs e)
        {
            // exiting is set before Close so MainForm_FormClosing lets the close proceed;
            // Application.Exit then ends the message loop.
            exiting = true;
            Close();
            Application.Exit();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is turned into hiding; closes for other reasons,
            // such as system shutdown or Application.Exit, go through.
            if (!exiting && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The tray icon is hidden explicitly before the token manager owned by this form is
            // disposed.
            notifyIcon.Visible = false;
            tokenManager.Dispose();
        }

        #endregion
    }
}
