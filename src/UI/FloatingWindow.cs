/*
 * A user control that counts as open exactly while it is a child of ParentLayoutRoot. Opening adds
 * it to that panel; closing removes it and raises Closed. Its background follows the
 * "WindowBackground" resource by reference, so a change to that resource restyles it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BRINOFEN.UI
{
    /// <summary>A window shown inside its parent panel while it is open.</summary>
    public class FloatingWindow : UserControl
    {
        public FloatingWindow()
        {
            SetResourceReference(BackgroundProperty, "WindowBackground");
        }

        public Panel ParentLayoutRoot { get; set; }

        public event EventHandler Closed;

        public bool IsOpen
        {
            // With no parent panel set, the window is never open.
            get { return ParentLayoutRoot != null && ParentLayoutRoot.Children.Contains(this); }
            set
            {
                // Repeated sets do nothing, so Closed is raised once per close and the window is
                // never added twice.
                if (value == IsOpen)
                    return;

                if (value)
                {
                    // ParentLayoutRoot must be set before the window is opened.
                    ParentLayoutRoot.Children.Add(this);
                }
                else
                {
                    ParentLayoutRoot.Children.Remove(this);
                    if (Closed != null)
                        Closed(this, EventArgs.Empty);
                }
            }
        }

        protected void btnClose_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }
    }
}
