using BelneLia.AFR.Interfaces;

namespace BelneLia.AFR.Infrastructure.ViewModels
{
    /// <summary>
    /// The view model of one diagram element.
    /// </summary>
    public class AddFlowVM : IAddFlowVM
    {
        public AddFlowVM(object dataObject)
        {
            DataObject = dataObject;
        }

        public object DataObject { get; private set; }
    }
}
