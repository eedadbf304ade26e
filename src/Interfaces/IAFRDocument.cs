namespace BelneLia.AFR.Interfaces
{
    /// <summary>
    /// The open document, handed in by the program that loads the module.
    /// </summary>
    public interface IAFRDocument
    {
        bool ShowGridLines { get; set; }
        bool IsSimulationRunning { get; }
        bool IsWritingResults { get; }
        bool AreUnitResultsAvailable { get; }
        bool ArePipeResultsAvailable { get; }
        bool AreTankResultsAvailable { get; }
        bool AreSpareResultsAvailable { get; }
    }

    /// <summary>
    /// The view model of one diagram element; it exposes the case object it stands for.
    /// </summary>
    public interface IAddFlowVM
    {
        object DataObject { get; }
    }
}
