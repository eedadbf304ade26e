/*
 * Composite events carried by the event aggregator: a case opened or closed, and a tree refresh. A
 * refresh's arguments give the action and, optionally, an object ID, a unit ID and an object type.
 */
using Microsoft.Practices.Composite.Events;

namespace BelneLia.AFR.Infrastructure.Events
{
    /// <summary>
    /// Published once a case is open in DatabaseHelper.CurrentCaseObject.
    /// </summary>
    public class FileOpenedEvent : CompositeEvent<object>
    {
    }

    public class FileClosedEvent : CompositeEvent<object>
    {
    }

    public class RefreshTreeEvent : CompositeEvent<RefreshTreeEventArgs>
    {
    }

    public enum RefreshTreeAction
    {
        Initial,
        Update,
        Add,
        FocusNode
    }

    public class RefreshTreeEventArgs
    {
        public RefreshTreeAction Action { get; set; }
        public int? ID { get; set; }
        public int? UnitID { get; set; }
        public AFRWindowType? Type { get; set; }
    }
}
