/*
 * Draws the open case's flow diagram and each unit's diagram into AddFlow controls held in static
 * properties, and writes node positions back to the case. The control properties must be set
 * before the load or save methods run. Each node's Tag holds the case object it was drawn from,
 * which is how SavePositions writes positions back and how AddFlowHelper.InitializeAddFlowVMs keys
 * its view models. ValidationMessages is a single shared collection that the message panel binds
 * to.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BelneLia.AFR.Infrastructure.Controls;
using Lassalle.WPF.Flow;
using Titan.Dal.Models;

namespace BelneLia.AFR.Infrastructure.Helpers
{
    /// <summary>
    /// The flow diagram's control, once a flow screen has made it.
    /// </summary>
    public static class FlowDiagramHelper
    {
        /// <summary>
        /// LoadFidMainDiagram, SaveChanges and AddFlowHelper.InitializeAddFlowVMs all dereference
        /// this, so it must be set before any of them runs.
        /// </summary>
        public static AddFlow AddFlow { get; set; }
    }

    /// <summary>
    /// Draws the open case's flow diagram (units, tanks and pipes) and saves its positions.
    /// </summary>
    public static class BaseShared
    {
        public static datCase cCase { get; set; }
        public static bool IsLoaded { get; set; }

        public static void LoadFidMainDiagram()
        {
            // cCase keeps the case that was open at load time; if CurrentCaseObject is replaced
            // later, cCase still points to the old case until the next load.
            cCase = DatabaseHelper.CurrentCaseObject;
            var addFlow = FlowDiagramHelper.AddFlow;
            // Clearing first makes a reload replace the nodes rather than add a second copy of
            // each.
            addFlow.Clear();
            foreach (var unit in cCase.datUnits)
            {
                // The Tag holds the case object itself rather than its ID, so moving the node and
                // saving updates this very object.
                addFlow.AddNode(new Node(unit.X, unit.Y, unit.UnitName) { Tag = unit });
            }
            foreach (var tank in cCase.datTanks)
            {
                addFlow.AddNode(new Node(tank.X, tank.Y, tank.TankName) { Tag = tank });
            }
            foreach (var pipe in cCase.datPipes)
            {
                addFlow.AddNode(new Node(pipe.X, pipe.Y, pipe.Pipename) { Tag = pipe });
            }
            IsLoaded = true;
        }

        public static void SaveChanges()
        {
            SavePositions(FlowDiagramHelper.AddFlow);
        }

        /// <summary>
        /// Writes each node's position back to the case object it stands for.
        /// </summary>
        internal static void SavePositions(AddFlow addFlow)
        {
            foreach (var node in addFlow.Nodes)
            {
                var x = node.Location.X;
                var y = node.Location.Y;
                // Each test stands on its own, and a node whose Tag is none of these four types is
                // skipped; for example, a node at (120, 40) tagged with a datTank sets that tank's
                // X to 120 and Y to 40.
                if (node.Tag is datUnit unit) { unit.X = x; unit.Y = y; }
                if (node.Tag is datTank tank) { tank.X = x; tank.Y = y; }
                if (node.Tag is datPipe pipe) { pipe.X = x; pipe.Y = y; }
                if (node.Tag is datXMLComponentTag tag) { tag.X = x; tag.Y = y; }
            }
        }
    }

    /// <summary>
    /// Draws one unit's diagram (its component tags) and saves its positions.
    /// </summary>
    public static class UnitElementsHelper
    {
        public static AddFlow AddFlow { get; set; }
        public static datCase cCase { get; set; }

        /// <summary>
        /// The unit is found by name, and the first match is used; an unknown name draws nothing.
        /// Nodes are added to whatever the control already holds, because this method does not
        /// clear it.
        /// </summary>
        public static void LoadComponentDiagram(string unitName)
        {
            cCase = DatabaseHelper.CurrentCaseObject;
            var unit = cCase.datUnits.FirstOrDefault(x => x.UnitName == unitName);
            if (unit == null)
            {
                return;
            }
            foreach (var tag in unit.datXMLComponentTags)
            {
                AddFlow.AddNode(new Node(tag.X, tag.Y, tag.Tag) { Tag = tag });
            }
        }

        public static void SaveChanges()
        {
            BaseShared.SavePositions(AddFlow);
        }
    }

    /// <summary>
    /// Built by AddFlowHelper.GetUnitDiagram, where AF is the same object as
    /// UnitDiagramObject.MainUnitDiagram.
    /// </summary>
    public class UnitDiagramInfo
    {
        public int UnitId { get; set; }
        public AFRUnitDiagram UnitDiagramObject { get; set; }
        public AddFlow AF { get; set; }
    }

    /// <summary>
    /// The validation messages that the message panel lists.
    /// </summary>
    public static class AddFlowValidationHelper
    {
        /// <summary>
        /// The panel takes this instance once as its ItemsSource, so clearing it here or adding to
        /// it shows in the panel without rebinding.
        /// </summary>
        public static readonly ObservableCollection<string> ValidationMessages = new ObservableCollection<string>();

        public static bool RUN_CLEAR_VALIDATION { get; set; }

        public static void ClearValidation()
        {
            ValidationMessages.Clear();
        }
    }
}
