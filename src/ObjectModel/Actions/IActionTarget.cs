namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>The part that shows a value: it is told when an action on it is done or undone.</summary>
    public interface IActionTarget
    {
        void OnActionExecuted(IAction action);
        void OnActionUnExecuted(IAction action);
    }
}
