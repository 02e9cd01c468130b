namespace BRINOFEN.ObjectModel.Actions
{
    /// <summary>An input that records its changes as actions under its path.</summary>
    public interface IActionSource
    {
        string ActionPath { get; set; }
        string ActionDescription { get; set; }
    }
}
