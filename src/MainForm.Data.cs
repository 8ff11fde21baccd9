/*
 * Partial MainForm code for the data-object and history tabs. Data objects are listed with their
 * label and a readable form of their value, and are added, edited or deleted through
 * DataObjectForm. An edit that changes the value replaces the object instead of updating it. Each
 * refresh treats sender == this as started by the program and only logs errors in that case, while
 * user-started refreshes show them.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;

namespace DradaLor
{
    public partial class MainForm
    {
        /// <summary>Ошибка обновления вкладки: при обновлении самой программой только в журнал</summary>
        private void ShowRefreshError(object sender, Exception exception)
        {
            if (sender == this)
                logger.Error(exception);
            else
                ShowError(exception);
        }

        private void refreshDataMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            lvData.BeginUpdate();
            lvData.Items.Clear();
            try
            {
                if (token != null)
                {
                    // Each row keeps its Data object in Tag for edit and delete, and a null label
                    // is shown as empty text.
                    foreach (Data data in token.FindObjects(CKO.DATA))
                        lvData.Items.Add(new ListViewItem(new[] { data.Label.StringValue ?? string.Empty, FormatDataValue(data.Value.Value) }) { Tag = data });
                }
            }
            catch (Exception excp)
            {
                ShowRefreshError(sender, excp);
            }
            lvData.EndUpdate();
            // Passes this as sender so menu state is recomputed after every rebuild.
            lvData_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>Значение объекта данных: текстом, если это печатный UTF-8, иначе в шестнадцатеричном виде</summary>
        internal static string FormatDataValue(byte[] value)
        {
            if (value == null)
                return string.Empty;
            try
            {
                // The strict decoder throws on invalid UTF-8 instead of substituting characters,
                // so binary values reach the hex branch. Text containing any control character
                // also goes to hex. Example: bytes 41 42 show as AB, while bytes 41 0A contain a
                // line feed and show in hex.
                var text = new UTF8Encoding(false, true).GetString(value);
                if (!text.Any(char.IsControl))
                    return text;
            }
            catch (ArgumentException)
            {
            }
            return value.ToHexString();
        }

        private void addNewDataMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            using (var dialog = new DataObjectForm())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    AddData(token, dialog.DataLabel, dialog.DataValue);
                }
                catch (Exception excp)
                {
                    ShowError(excp);
                }
            }
            refreshDataMenuItem_Click(this, EventArgs.Empty);
        }

        internal void AddData(Token token, string label, string value)
        {
            // The object is private only when the token is logged in at creation, and its
            // application attribute is set to the program's name.
            token.CreateObject(NewData(token.IsLoggedIn, label, "DradaLor", value));
            logger.Info($"Добавлен объект данных {label}");
        }

        /// <summary>
        /// The value is always the UTF-8 bytes of the text; there is no path here that parses hex
        /// input.
        /// </summary>
        private static Data NewData(bool isPrivate, string label, string application, string value)
        {
            var data = new Data();
            data.Token.Value = true;
            data.Private.Value = isPrivate;
            data.Label.StringValue = label;
            data.Application.StringValue = application ?? string.Empty;
            data.Value.Value = Encoding.UTF8.GetBytes(value);
            return data;
        }

        private void editDataMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            // Returns early when editing is disabled, meaning the token is not logged in or
            // nothing is selected.
            if (token == null || lvData.SelectedItems.Count == 0 || !editDataMenuItem.Enabled)
                return;
            var data = (Data)lvData.SelectedItems[0].Tag;
            using (var dialog = new DataObjectForm(data.Label.StringValue ?? string.Empty, FormatDataValue(data.Value.Value)))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    EditData(token, data, dialog.DataLabel, dialog.DataValue);
                }
                catch (Exception excp)
                {
                    ShowError(excp);
                }
            }
            refreshDataMenuItem_Click(this, EventArgs.Empty);
        }

        /// <summary>Записывает на токен изменённые метку и значение</summary>
        internal void EditData(Token token, Data data, string label, string value)
        {
            // Compares against the same formatted text the dialog opened with. If the value text
            // is unchanged, only a changed label is written through UpdateObject, and nothing
            // happens when both are unchanged.
            if (value == FormatDataValue(data.Value.Value))
            {
                if (label == data.Label.StringValue)
                    return;
                data.Label.StringValue = label;
                token.UpdateObject(data);
                return;
            }
            // Значение объекта данных токен менять не даёт (CKR_ATTRIBUTE_READ_ONLY): объект пересоздаётся
            var replacement = NewData(data.Private.Value, label, data.Application.StringValue, value);
            if (data.ObjectId.Value != null && data.ObjectId.Value.Length > 0)
                replacement.ObjectId.Value = data.ObjectId.Value;
            // The new object is created before the old one is destroyed, so a failed create leaves
            // the original in place, while a failed destroy leaves both.
            token.CreateObject(replacement);
            token.DestroyObject(data);
            logger.Info($"Объект данных {label} пересоздан с новым значением");
        }

        private void deleteDataMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null || lvData.SelectedItems.Count == 0 || !ConfirmAreYouSure())
                return;
            try
            {
                token.DestroyObject((Data)lvData.SelectedItems[0].Tag);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            refreshDataMenuItem_Click(this, EventArgs.Empty);
        }

        private void lvData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Adding, editing and deleting all require a logged-in token.
            bool loggedIn = IsSelectedTokenLoggedIn();
            addNewDataMenuItem.Enabled = loggedIn;
            editDataMenuItem.Enabled = loggedIn && lvData.SelectedItems.Count > 0;
            deleteDataMenuItem.Enabled = loggedIn && lvData.SelectedItems.Count > 0;
        }

        private void miHistoryUpdate_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            lvHistory.BeginUpdate();
            lvHistory.Items.Clear();
            bool empty = false;
            try
            {
                // A null token gives no rows and no message. An empty history from a token shows
                // an information box, but only for refreshes the user started.
                var history = token?.GetHistory();
                empty = history != null && history.Count == 0;
                if (history != null)
                {
                    // Entries are listed in the reverse of the order GetHistory returns them.
                    foreach (var entry in Enumerable.Reverse(history).Select(h => new HistoryEntryPresentation(h)))
                        lvHistory.Items.Add(new ListViewItem(new[] { entry.Moment, entry.Event, entry.Source }));
                }
            }
            catch (Exception excp)
            {
                ShowRefreshError(sender, excp);
            }
            lvHistory.EndUpdate();
            if (empty && sender != this)
                MessageBox.Show(this, Resources.TokenNoHistoryMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
