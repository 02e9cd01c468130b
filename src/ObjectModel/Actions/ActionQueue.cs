using System.Collections.Generic;

namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>Actions to be executed or undone together, in the order they were enqueued.</summary>
    public class ActionQueue
    {
        private Queue<IAction> actions = new Queue<IAction>();

        public void Enqueue(IAction action)
        {
            actions.Enqueue(action);
        }

        public void ExecuteAll()
        {
            while (actions.Count > 0)
                actions.Dequeue().Execute();
        }

        public void UnExecuteAll()
        {
            while (actions.Count > 0)
                actions.Dequeue().UnExecute();
        }
    }
}
