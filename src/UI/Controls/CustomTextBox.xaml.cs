/*
 * Holds a FileName value, shown as text beside a check box and a browse button. Setting FileName
 * updates the text. Only when the new value differs by Equals does it raise FileNameChanged and
 * pass both values, as JSON objects, to the shared ActionSource. An executed or undone action
 * hands back such a JSON object, which the apply delegate reads into a fresh FileName and assigns.
 * The ActionSource keeps that assignment from making another action.
 */
using System.Windows;
using System.Windows.Controls;
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI.Controls
{
    /// <summary>
    /// A host file's path with a check box and a browse button. Browsing asks the host for a file
    /// under ActionPath; the host's response of that name sets FileName through its owner's
    /// ProcessResponse. A change of FileName is an action whose values are FileName JSON objects.
    /// </summary>
    public partial class CustomTextBox : UserControl, IActionSource, IActionTarget
    {
        private readonly ActionSource source;
        /// <summary>
        /// It starts as a new FileName, so the first assignment can already compare against it and
        /// write it out as JSON.
        /// </summary>
        private FileName fileName = new FileName();

        public CustomTextBox()
        {
            InitializeComponent();

            source = new ActionSource(this, value =>
            {
                FileName file = new FileName();
                // The value is one of the JSON objects passed to source.Changed in the FileName
                // setter.
                file.ReadJsonObject((JsonObject)value);
                FileName = file;
            });
        }

        public bool IsActiveActionSource { get { return source.IsActive; } set { source.IsActive = value; } }
        public string ActionPath { get { return source.Path; } set { source.Path = value; } }
        public string ActionDescription { get { return source.Description; } set { source.Description = value; } }
        public void OnActionExecuted(IAction action) { source.Executed(action); }
        public void OnActionUnExecuted(IAction action) { source.UnExecuted(action); }

        public event FileNameChangedEventHandler FileNameChanged;

        /// <summary>
        /// Subscriptions are forwarded to the inner check box, so handlers see that box as the
        /// sender.
        /// </summary>
        public event DependencyPropertyChangedEventHandler IsCheckBoxCheckedChanged
        {
            add { checkBox.IsCheckedChanged += value; }
            remove { checkBox.IsCheckedChanged -= value; }
        }

        public string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public bool IsCheckBoxChecked
        {
            get { return checkBox.IsChecked; }
            set { checkBox.IsChecked = value; }
        }

        public FileName FileName
        {
            get { return fileName; }
            set
            {
                FileName oldFileName = fileName;
                fileName = value;
                // The text is rewritten even when the value is equal, so the box always ends up
                // showing the assigned file.
                Text = value.file;

                if (!value.Equals(oldFileName))
                {
                    if (FileNameChanged != null)
                        FileNameChanged(this, new FileNameChangedEventArgs(oldFileName, value));

                    // JSON objects rather than FileName instances are stored, so the action's
                    // values are detached from the mutable field.
                    source.Changed(oldFileName.ToJsonObject(), value.ToJsonObject());
                }
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // No data is sent; the result comes back later as a response, not through this
            // handler.
            SceneManager.SendRequest(ActionPath, null);
        }
    }
}
