/*
 * Lets the user resize the preview as a square by dragging scaleGrip. DragStarted records the
 * starting size. Each DragDelta adds the pointer offsets to a tracked width and height and applies
 * the larger of the two to both sides. DragCompleted restores the starting size if the drag was
 * cancelled, then raises PreviewSizeChanged from the starting size to the final one.
 * PreviewSizeChanging is raised whenever a drag step changes the laid-out size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using BRINOFEN.Common;

namespace BRINOFEN.UI
{
    public partial class MaterialPreviewImage : UserControl
    {
        private bool loaded;

        public MaterialPreviewImage()
        {
            this.InitializeComponent();

            this.AddInputHandlers();
            VisualStateManager.GoToState(this, "NotResizing", false);
        }

        #region event handling methods

        private void AddInputHandlers()
        {
            this.scaleGrip.DragStarted += this.scaleGrip_DragStarted;
            this.scaleGrip.DragDelta += this.scaleGrip_DragDelta;
            this.scaleGrip.DragCompleted += this.scaleGrip_DragCompleted;

            this.Loaded += this.MaterialPreviewImage_Loaded;
        }

        private void MaterialPreviewImage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.loaded)
            {
                this.loaded = true;
            }
        }

        #region resizing

        private Size originalSize;
        /// <summary>
        /// Running totals of the drag offsets, kept apart from the laid-out size so that pointer
        /// movement keeps adding up even while the bounds hold the size still.
        /// </summary>
        private double trackingWidth, trackingHeight;

        private void scaleGrip_DragStarted(object sender, DragStartedEventArgs e)
        {
            this.originalSize = new Size(this.ActualWidth, this.ActualHeight);
            this.trackingWidth = originalSize.Width;
            this.trackingHeight = originalSize.Height;
        }

        private void scaleGrip_DragDelta(object sender, DragDeltaEventArgs e)
        {
            this.trackingWidth += e.HorizontalChange;
            this.trackingHeight += e.VerticalChange;
            // Example: starting from 180 by 180, offsets of +20 and -30 give 200 and 150, so the
            // preview becomes 200 by 200 within its bounds.
            this.SetSize(Math.Max(this.trackingWidth, this.trackingHeight));
        }

        public event RoutedPropertyChangedEventHandler<Size> PreviewSizeChanging;
        public event RoutedPropertyChangedEventHandler<Size> PreviewSizeChanged;

        private void scaleGrip_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (e.Canceled)
            {
                this.SetSize(this.originalSize);
            }

            // Raised after a cancelled drag too, with the grip as sender.
            if (this.PreviewSizeChanged != null)
                this.PreviewSizeChanged(sender, new RoutedPropertyChangedEventArgs<Size>(this.originalSize, new Size(this.ActualWidth, this.ActualHeight)));
        }

        private void SetSize(double newHeight)
        {
            // Both sides take this one value, limited by MinHeight and MaxHeight, and
            // SetSize(Size) then applies the width limits.
            Util.lim(this.MinHeight, this.MaxHeight, ref newHeight);
            this.SetSize(new Size(newHeight, newHeight));
        }

        private void SetSize(Size newSize)
        {
            newSize.Width = Util.lim(this.MinWidth, this.MaxWidth, newSize.Width);
            newSize.Height = Util.lim(this.MinHeight, this.MaxHeight, newSize.Height);
            Size actualSize = new Size(
                Util.lim(this.MinWidth, this.MaxWidth, this.ActualWidth),
                Util.lim(this.MinHeight, this.MaxHeight, this.ActualHeight));

            // Compares with the bounded current size, so no layout pass is forced when the request
            // already matches it.
            if (actualSize != newSize)
            {
                // Resize it.

                this.Width = newSize.Width;
                this.Height = newSize.Height;
                // UpdateLayout makes ActualWidth and ActualHeight reflect the new Width and Height
                // at once, so the event reports the size the layout actually produced, which may
                // differ from the one requested.
                this.UpdateLayout();
                newSize = new Size(this.ActualWidth, this.ActualHeight);

                if (actualSize != newSize && this.PreviewSizeChanging != null)
                    this.PreviewSizeChanging(this, new RoutedPropertyChangedEventArgs<Size>(actualSize, newSize));
            }
        }

        #endregion

        #endregion
    }
}
