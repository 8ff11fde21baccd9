/*
 * Builds a fixed-size dialog that stays on top and shows a word-wrapped message above a row of
 * buttons. The text height is measured first, so the window is sized to fit the message. Each
 * button stores its own index in ChosenButton and closes the form with DialogResult.OK. Closing
 * the form any other way leaves ChosenButton at -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DradaLor.CertificateExpiration
{
    /// <summary>
    /// Небольшое окно уведомления: текст и кнопки выбора
    /// </summary>
    public class NoticeForm : Form
    {
        private const int TextWidth = 440;

        /// <summary>Номер нажатой кнопки; -1, если окно закрыто без выбора</summary>
        public int ChosenButton { get; private set; } = -1;

        public NoticeForm(string message, params string[] buttons)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            // Height is measured for wrapping at TextWidth with no height limit, so a long message
            // makes the window taller rather than being clipped.
            var textHeight = TextRenderer.MeasureText(message, Font, new Size(TextWidth, 0), TextFormatFlags.WordBreak).Height;
            var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            // Buttons are added last to first because the panel flows right to left, which keeps
            // buttons[0] leftmost: ("Да", "Нет") shows Да then Нет.
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                // A per-iteration copy: a for-loop variable is shared by all iterations, so
                // without it every handler would see the final value of i.
                int index = i;
                var button = new Button { Text = buttons[i], AutoSize = true, MinimumSize = new Size(90, 26) };
                button.Click += (sender, e) =>
                {
                    ChosenButton = index;
                    DialogResult = DialogResult.OK;
                    Close();
                };
                buttonsPanel.Controls.Add(button);
            }
            Controls.Add(new Label { Text = message, Location = new Point(12, 12), Size = new Size(TextWidth, textHeight) });
            Controls.Add(buttonsPanel);
            // 12 px margin on each side of the label plus the button panel, e.g. width 440 + 24 =
            // 464.
            ClientSize = new Size(TextWidth + 24, textHeight + 24 + buttonsPanel.Height);
        }
    }
}
