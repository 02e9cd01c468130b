using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;

namespace BRINOFEN.UI.Controls
{
    /// <summary>
    /// The part that every input control shares: while it is active and has a path and a
    /// description, a change of the control's value goes to SceneManager.HandleInput; a value put
    /// back by an executed or undone action is shown without raising a new one.
    /// </summary>
    public class ActionSource
    {
        private readonly Locker.Lock applying = new Locker.Lock();
        private readonly IActionTarget target;
        private readonly System.Action<object> apply;

        public bool IsActive;
        public string Path;
        public string Description;

        /// <param name="target">The control, told when its actions are executed or undone.</param>
        /// <param name="apply">Shows a value of the control's action.</param>
        public ActionSource(IActionTarget target, System.Action<object> apply)
        {
            this.target = target;
            this.apply = apply;
        }

        public void Changed(object oldValue, object newValue)
        {
            if (IsActive && !applying.IsLocked && !Path.IsNullOrEmpty() && !Description.IsNullOrEmpty())
                SceneManager.HandleInput(Path, oldValue, newValue, Description, target);
        }

        public void Executed(IAction action)
        {
            using (new Locker(applying))
                apply(action.NewValue);
        }

        public void UnExecuted(IAction action)
        {
            using (new Locker(applying))
                apply(action.OldValue);
        }
    }
}
