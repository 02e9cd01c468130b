namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>A recorded change of the value at Path, which can be done and undone.</summary>
    public interface IAction
    {
        string Path { get; }
        object OldValue { get; }
        object NewValue { get; }
        string Description { get; }

        void Execute();
        void UnExecute();
    }
}
