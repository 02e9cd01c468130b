using BRINOFEN.UI;

namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>
    /// A change of the host's value at Path: executing it sends the new value to the host, undoing it
    /// sends the old one, and either way the target is told.
    /// </summary>
    public class Action : IAction
    {
        private IActionTarget target;

        public Action(string path, object oldValue, object newValue, string description, IActionTarget target)
        {
            Path = path;
            OldValue = oldValue;
            NewValue = newValue;
            Description = description;
            this.target = target;
        }

        public string Path { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
        public string Description { get; private set; }

        public void Execute()
        {
            SceneManager.SendRequest(Path, NewValue);
            target.OnActionExecuted(this);
        }

        public void UnExecute()
        {
            SceneManager.SendRequest(Path, OldValue);
            target.OnActionUnExecuted(this);
        }
    }
}
