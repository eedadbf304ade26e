using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BelneLia.AFR.Infrastructure.Controls;
using BelneLia.AFR.Infrastructure.ViewModels;
using BelneLia.AFR.Interfaces;
using Lassalle.WPF.Flow;

namespace BelneLia.AFR.Infrastructure.Helpers
{
    /// <summary>
    /// State shared by the diagrams: placement mode, review mode, the unit diagrams of the open
    /// case and the view models of their elements.
    /// </summary>
    public static class AddFlowHelper
    {
        public enum ElementType
        {
            None,
            CreateItem
        }

        public enum AddFlowVMType
        {
            Default,
            Flowsheet,
            UnitDiagram,
            RateMultiplier
        }

        private static readonly Dictionary<object, IAddFlowVM> AddFlowVMs = new Dictionary<object, IAddFlowVM>();

        static AddFlowHelper()
        {
            NotInReviewMode = true;
        }

        public static ElementType ElementPlacementMode { get; set; }
        public static AFRFlowDiagram FlowDiagram { get; set; }

        /// <summary>
        /// Set when a case is opened; the first flow screen then builds the unit diagrams.
        /// </summary>
        public static bool FILE_OPENED { get; set; }

        /// <summary>
        /// False while review mode is on.
        /// </summary>
        public static bool NotInReviewMode { get; set; }

        public static List<UnitDiagramInfo> UnitDiagram { get; private set; }

        /// <summary>
        /// Builds one unit diagram per unit of the open case, anew when asked to rebuild.
        /// </summary>
        public static List<UnitDiagramInfo> GetUnitDiagram(bool rebuild)
        {
            if (rebuild || UnitDiagram == null)
            {
                UnitDiagram = DatabaseHelper.CurrentCaseObject.datUnits.Select(unit =>
                {
                    var diagram = new AFRUnitDiagram();
                    return new UnitDiagramInfo { UnitId = unit.UnitID, UnitDiagramObject = diagram, AF = diagram.MainUnitDiagram };
                }).ToList();
            }
            return UnitDiagram;
        }

        /// <summary>
        /// Sets the zoom at which every node fits the control's visible size, never above maxZoom
        /// when one is given. False when there is nothing to fit or the control has no size yet.
        /// </summary>
        public static bool ZoomToFit(AddFlow addFlow, double? maxZoom)
        {
            var viewer = addFlow.Parent as ScrollViewer;
            var width = viewer != null ? viewer.ViewportWidth : addFlow.ActualWidth;
            var height = viewer != null ? viewer.ViewportHeight : addFlow.ActualHeight;
            var nodes = addFlow.Nodes.ToList();
            if (nodes.Count == 0 || width <= 0 || height <= 0)
            {
                return false;
            }
            var right = nodes.Max(n => n.Location.X + n.ActualWidth);
            var bottom = nodes.Max(n => n.Location.Y + n.ActualHeight);
            var zoom = Math.Min(width / right, height / bottom);
            addFlow.Zoom = maxZoom.HasValue ? Math.Min(zoom, maxZoom.Value) : zoom;
            return true;
        }

        /// <summary>
        /// Makes and keeps a view model for each element drawn on that diagram.
        /// </summary>
        public static void InitializeAddFlowVMs(AddFlowVMType type)
        {
            var addFlow = type == AddFlowVMType.UnitDiagram ? UnitElementsHelper.AddFlow : FlowDiagramHelper.AddFlow;
            foreach (var node in addFlow.Nodes)
            {
                Keep(node.Tag);
            }
        }

        /// <summary>
        /// The kept view model of the object that the window type and IDs name, made when
        /// missing; null when the case has no such object.
        /// </summary>
        public static IAddFlowVM GetAddFlowVM(AddFlowVMType type, AFRWindowType windowType, long objID, long unitID = 0)
        {
            object dataObject = null;
            switch (windowType)
            {
                case AFRWindowType.UnitRun:
                    dataObject = DatabaseHelper.GetUnitByID(objID);
                    break;
                case AFRWindowType.TankRun:
                    dataObject = DatabaseHelper.GetTankByID(objID);
                    break;
                case AFRWindowType.PipeRun:
                    dataObject = DatabaseHelper.GetPipeByID(objID);
                    break;
                case AFRWindowType.ComponentRun:
                    dataObject = DatabaseHelper.GetComponentByID(objID);
                    break;
                case AFRWindowType.RateMultipler:
                    dataObject = DatabaseHelper.GetRRFromRRID(DatabaseHelper.GetUnitByID(unitID), objID);
                    break;
                case AFRWindowType.LinkRun:
                    dataObject = DatabaseHelper.GetLinkByLinkID(unitID, objID);
                    break;
            }
            return dataObject == null ? null : Keep(dataObject);
        }

        private static IAddFlowVM Keep(object dataObject)
        {
            IAddFlowVM viewModel;
            if (!AddFlowVMs.TryGetValue(dataObject, out viewModel))
            {
                viewModel = new AddFlowVM(dataObject);
                AddFlowVMs.Add(dataObject, viewModel);
            }
            return viewModel;
        }
    }
}
