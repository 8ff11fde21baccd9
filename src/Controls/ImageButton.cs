/*
 * Swaps the PictureBox Image between normal, hover and pressed pictures as the mouse enters,
 * leaves and clicks. It implements IButtonControl so a form can use it as an accept or cancel
 * button. The hover flag decides which picture is restored on mouse up, and whether a new
 * NormalImage is shown at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DradaLor.Controls
{
    /// <summary>
    /// Кнопка-картинка: обычное изображение, при наведении и при нажатии
    /// </summary>
    public class ImageButton : PictureBox, IButtonControl
    {
        private Image normalImage;
        private bool hover;

        public Image NormalImage
        {
            get { return normalImage; }
            set
            {
                normalImage = value;
                // While the pointer is over the control, the hover picture stays until the mouse
                // leaves.
                if (!hover)
                    Image = value;
            }
        }

        public Image HoverImage { get; set; }

        public Image DownImage { get; set; }

        public DialogResult DialogResult { get; set; }

        public void NotifyDefault(bool value)
        {
        }

        public void PerformClick()
        {
            // Raises Click as a real click would; a form calls this for its accept and cancel
            // buttons.
            OnClick(EventArgs.Empty);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            // A missing hover or pressed picture falls back to NormalImage.
            Image = HoverImage ?? NormalImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            Image = NormalImage;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Image = DownImage ?? NormalImage;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Image = hover ? HoverImage ?? NormalImage : NormalImage;
            base.OnMouseUp(e);
        }
    }
}
