using System.Collections;
using System.Linq;
using System.Windows.Controls;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI.Controls
{
    /// <summary>A combo box of tagged ComboBoxItems; a change of the selected tag is an action.</summary>
    public class CustomComboBox : ComboBox, IActionSource, IActionTarget
    {
        private readonly ActionSource source;

        public CustomComboBox()
        {
            source = new ActionSource(this, value => SetSelectedItemByTag((string)value));
        }

        public bool IsActiveActionSource { get { return source.IsActive; } set { source.IsActive = value; } }
        public string ActionPath { get { return source.Path; } set { source.Path = value; } }
        public string ActionDescription { get { return source.Description; } set { source.Description = value; } }
        public void OnActionExecuted(IAction action) { source.Executed(action); }
        public void OnActionUnExecuted(IAction action) { source.UnExecuted(action); }

        /// <summary>Selects the item with this tag; with none, nothing is selected.</summary>
        public void SetSelectedItemByTag(string tag)
        {
            SelectedItem = Items.OfType<ComboBoxItem>().FirstOrDefault(item => (item.Tag as string) == tag);
        }

        /// <summary>Sets tag to the selected item's tag; leaves it as it is when nothing is selected.</summary>
        public void GetSelectedItemTag(ref string tag)
        {
            ComboBoxItem item = SelectedItem as ComboBoxItem;
            if (item != null)
                tag = item.Tag as string;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            source.Changed(TagOf(e.RemovedItems), TagOf(e.AddedItems));
        }

        private static string TagOf(IList items)
        {
            ComboBoxItem item = (items.Count > 0) ? items[0] as ComboBoxItem : null;
            return (item != null) ? item.Tag as string : null;
        }
    }

    /// <summary>The combo box that NumberedColorChooser fills with its colour groups.</summary>
    public class StyledComboBox : ComboBox
    {
    }
}
