/*
 * Tests the navigator trees against a small case built in memory. The case goes into
 * DatabaseHelper.CurrentCaseObject, and a Unity container shares one event aggregator with the
 * view models it resolves. Each test drives a tree by publishing file-open, file-close or refresh
 * events on that aggregator. It then checks the resulting nodes: their texts and order, screen
 * subjects, factory keys, images, selection and expansion. xUnit creates a new instance of the
 * class for each test, so every test starts with its own container, aggregator and case.
 */
using System.Collections.Generic;
using System.Linq;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Events;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Modules.Navigation;
using BelneLia.AFR.Modules.Navigation.ViewModels;
using BelneLia.Visualisation.CommonImages;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Titan.Dal.Models;
using Unity;
using Xunit;

namespace BelneLia.AFR.Modules.Navigation.Tests
{
    public class NavigatorTreeTests
    {
        /// <summary>
        /// Typed as the interface, so the RegisterInstance call below infers IEventAggregator as
        /// the registered type.
        /// </summary>
        private readonly IEventAggregator _events = new EventAggregator();
        private readonly IUnityContainer _container = new UnityContainer();

        public NavigatorTreeTests()
        {
            // Anything resolved from the container that asks for IEventAggregator gets this
            // instance, so the events the tests publish reach the resolved view models.
            _container.RegisterInstance(_events);
            // Set before any view model is resolved. Later tests read it back and edit it in place
            // to stand in for changed data.
            DatabaseHelper.CurrentCaseObject = MakeCase();
        }

        /// <summary>
        /// Two units (listed out of ID order); unit 2 has tags of which some do not start with "C"
        /// and two share a tag, rate multipliers with a repeated name, and links; a manifold tank
        /// and a plain one; two pipes.
        /// </summary>
        private static datCase MakeCase()
        {
            // Unit 2 is added before unit 1 and its rows are out of ID order, so the expected
            // sorted texts show that the tree orders them itself.
            var pump = new datUnit { UnitID = 2, UnitName = "Pump" };
            // Of these five tags only C-Motor and C-Seal are expected as nodes. V-Valve does not
            // start with "C", C-Loose has no component, and the second C-Motor (14) repeats a tag
            // and is expected to collapse into the node for component 11.
            pump.datXMLComponentTags.AddRange(new[]
            {
                new datXMLComponentTag { UnitID = 2, ComponentID = 12, Tag = "C-Seal" },
                new datXMLComponentTag { UnitID = 2, ComponentID = 11, Tag = "C-Motor" },
                new datXMLComponentTag { UnitID = 2, ComponentID = 13, Tag = "V-Valve" },
                new datXMLComponentTag { UnitID = 2, ComponentID = 14, Tag = "C-Motor" },
                new datXMLComponentTag { UnitID = 2, ComponentID = null, Tag = "C-Loose" },
            });
            // The two "Summer" rows are expected to give a single node carrying ID 21. RRID 21 is
            // also used by the boiler, so an update keyed by ID alone could hit the wrong unit.
            pump.datRRs.AddRange(new[]
            {
                new datRR { RRID = 22, RRName = "Winter", UnitID = 2 },
                new datRR { RRID = 21, RRName = "Summer", UnitID = 2 },
                new datRR { RRID = 23, RRName = "Summer", UnitID = 2 },
            });
            pump.datLinksInUnits.AddRange(new[]
            {
                new datLinksInUnit { UnitID = 2, LinkID = 32, LinkName = "Outlet" },
                new datLinksInUnit { UnitID = 2, LinkID = 31, LinkName = "Inlet" },
            });
            var boiler = new datUnit { UnitID = 1, UnitName = "Boiler" };
            // Shares RRID 21 with the pump. The update test renames both and refreshes only unit
            // 2's, so "Boiler rate" must survive.
            boiler.datRRs.Add(new datRR { RRID = 21, RRName = "Boiler rate", UnitID = 1 });
            var data = new datCase();
            data.datUnits.AddRange(new[] { pump, boiler });
            data.datComponents.AddRange(new[]
            {
                new datComponent { ComponentID = 11, Tag = "C-Motor" },
                new datComponent { ComponentID = 12, Tag = "C-Seal" },
                new datComponent { ComponentID = 13, Tag = "V-Valve" },
                new datComponent { ComponentID = 14, Tag = "C-Motor" },
            });
            // Only the plain tank is expected under Tanks: the manifold "Header" (4) is left out
            // of the tree.
            data.datTanks.AddRange(new[]
            {
                new datTank { TankID = 5, TankName = "Feed tank" },
                new datTank { TankID = 4, TankName = "Header", IsManifold = true },
            });
            // Listed B before A. The tree is expected to show "Line A" first, with PipeID 7.
            data.datPipes.AddRange(new[]
            {
                new datPipe { PipeID = 8, Pipename = "Line B" },
                new datPipe { PipeID = 7, Pipename = "Line A" },
            });
            return data;
        }

        /// <summary>
        /// Texts give the readable form that every assertion compares.
        /// </summary>
        private static string[] Texts(IEnumerable<SimpleNavigatorTreeNode> nodes)
        {
            return nodes.Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// The order of the returned nodes is Flatten's order. The ordered expectations below rely
        /// on it.
        /// </summary>
        private static IEnumerable<SimpleNavigatorTreeNode> AllNodes(SimpleTreeNavigatorViewModel viewModel)
        {
            return viewModel.Children.Flatten(x => x.Children);
        }

        /// <summary>
        /// The view model is resolved first because the aggregator keeps no past events: one
        /// resolved after the Initial refresh would never receive it.
        /// </summary>
        private AFRSimulationViewModel BuildSimulationTree()
        {
            var viewModel = _container.Resolve<AFRSimulationViewModel>();
            _events.GetEvent<RefreshTreeEvent>().Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Initial });
            return viewModel;
        }

        /// <summary>
        /// Single throws on no match or on several, so each lookup also checks that the text occurs
        /// exactly once among the children.
        /// </summary>
        private static SimpleNavigatorTreeNode Child(SimpleNavigatorTreeNode node, string text)
        {
            return node.Children.Single(x => x.Text == text);
        }

        [Fact]
        public void RamDataTreeIsBuiltOnFileOpenAndEmptiedOnFileClose()
        {
            var viewModel = _container.Resolve<AFRRAMDataViewModel>();

            // Opening twice must still give five top nodes rather than ten, so a second open is
            // expected to rebuild the tree, not append to it.
            _events.GetEvent<FileOpenedEvent>().Publish(null);
            _events.GetEvent<FileOpenedEvent>().Publish(null);

            Assert.Equal(new[] { "Units", "Tanks", "Pipes", "Events", "Data Sources" }, Texts(viewModel.Children));
            // Grid nodes are the ones carrying a screen subject. Group nodes without one are
            // skipped here.
            var gridNodes = AllNodes(viewModel).Where(n => n.ScreenSubject != null).ToList();
            Assert.Equal(new[] { "Units", "Tanks", "Pipes", "Flow Profiles", "Events", "Spares", "Schedule", "Event Types" }, Texts(gridNodes));
            Assert.Equal(new[] { RAMDataGridType.Units, RAMDataGridType.Tanks, RAMDataGridType.Pipes, RAMDataGridType.FlowProfiles, RAMDataGridType.Events, RAMDataGridType.Spares, RAMDataGridType.Schedulings, RAMDataGridType.EventTypes },
                gridNodes.Select(n => ((AFRRAMDataScreenSubject)n.ScreenSubject).GridType).ToArray());
            Assert.All(gridNodes, n => Assert.Equal(AFRScreenFactoryKeys.AFRRAMDataScreenFactory, n.ScreenFactoryKey));
            // Each grid screen takes its header from the node text, e.g. the "Flow Profiles" node
            // opens a screen headed "Flow Profiles".
            Assert.All(gridNodes, n => Assert.Equal(n.Text, ((AFRRAMDataScreenSubject)n.ScreenSubject).Header));
            // Children[3] is "Events". Its "Spares" grid node is expected to have no image, unlike
            // the "Events" group above it.
            Assert.Null(viewModel.Children[3].Children.Single(n => n.Text == "Spares").Image);
            // Exactly three nodes carry an image. "Pipes" is both a grid node and an imaged one.
            Assert.Equal(new[] { "Pipes", "Events", "Data Sources" }, Texts(AllNodes(viewModel).Where(n => n.Image != null)));
            Assert.Equal(new[] { "All" }, viewModel.FilterOptions);

            _events.GetEvent<FileClosedEvent>().Publish(null);

            // Closing the file empties the filter list as well as the tree.
            Assert.Empty(viewModel.Children);
            Assert.Empty(viewModel.FilterOptions);
        }

        [Fact]
        public void SimulationTreeIsBuiltFromTheCase()
        {
            var viewModel = BuildSimulationTree();

            Assert.Equal(new[] { "Elements", "Results" }, Texts(viewModel.Children));
            var elements = viewModel.Children[0];
            Assert.Equal(new[] { "Units", "Tanks", "Pipes" }, Texts(elements.Children));
            var units = Child(elements, "Units");
            Assert.Equal(new[] { "Boiler", "Pump" }, Texts(units.Children));
            var pump = Child(units, "Pump");
            Assert.Equal(new[] { "Events", "Rate Multipliers", "Links" }, Texts(pump.Children));
            // Five tags reduce to two nodes, as traced in MakeCase. Both are shown in name order.
            Assert.Equal(new[] { "C-Motor", "C-Seal" }, Texts(Child(pump, "Events").Children));
            // The C-Motor node points at component 11, the first of the two components with that
            // tag, not 14.
            Assert.Equal(11L, ((AFRUnitScreenSubject)Child(pump, "Events").Children[0].ScreenSubject).EventID);
            Assert.Equal(new[] { "Summer", "Winter" }, Texts(Child(pump, "Rate Multipliers").Children));
            Assert.Equal(21L, ((AFRUnitScreenSubject)Child(pump, "Rate Multipliers").Children[0].ScreenSubject).RateMultiplierID);
            Assert.Equal(new[] { "Inlet", "Outlet" }, Texts(Child(pump, "Links").Children));
            // The unit node opens the unit window itself, while its "Links" group opens the same
            // unit screen with ShowUnitWindow false.
            Assert.True(((AFRUnitScreenSubject)pump.ScreenSubject).ShowUnitWindow);
            Assert.False(((AFRUnitScreenSubject)Child(pump, "Links").ScreenSubject).ShowUnitWindow);
            Assert.Equal(AFRScreenFactoryKeys.AFRUnitScreenFactory, pump.ScreenFactoryKey);
            // Only the plain tank appears. The manifold tank 4 is excluded.
            Assert.Equal(new[] { "Feed tank" }, Texts(Child(elements, "Tanks").Children));
            Assert.Equal(new[] { "Line A", "Line B" }, Texts(Child(elements, "Pipes").Children));
            Assert.Equal(7L, ((AFRFlowScreenSubject)Child(elements, "Pipes").Children[0].ScreenSubject).PipeID);

            var results = viewModel.Children[1];
            // The "Results" group opens no screen of its own. Only its leaves carry a factory key.
            Assert.Null(results.ScreenFactoryKey);
            Assert.Equal(new[] { "Culpability", "Unit", "Pipe", "Tank", "Spare" }, Texts(results.Children));
            // Nine result leaves lie under the five groups, and the expected order of result types
            // follows the Flatten order.
            var resultLeaves = results.Children.Flatten(x => x.Children).Where(n => n.ScreenSubject != null).ToList();
            Assert.Equal(new[] { ResultsType.Culpability, ResultsType.UnitCapacity, ResultsType.CapacityOverTime, ResultsType.UnitConvergence, ResultsType.PipeProduction, ResultsType.PipeFlows, ResultsType.TankLevels, ResultsType.TankEvents, ResultsType.SpareCoverage },
                resultLeaves.Select(n => ((AFRResultScreenSubject)n.ScreenSubject).ResultType).ToArray());
            Assert.All(resultLeaves, n => Assert.Equal(AFRScreenFactoryKeys.AFRResultScreenFactory, n.ScreenFactoryKey));

            Assert.Equal(new[] { "All", "Units", "Tanks", "Nodes", "Pipes" }, viewModel.FilterOptions);
            // The filter starts at "All", the first of the five options.
            Assert.Equal("All", viewModel.SelectedFilter);
        }

        [Fact]
        public void UpdateRenamesOnlyTheMatchingNodeFromTheCase()
        {
            var viewModel = BuildSimulationTree();
            var data = DatabaseHelper.CurrentCaseObject;
            // Each change is made directly on the case objects. The tree sees it only through the
            // matching Update refresh below.
            data.datUnits.Single(u => u.UnitID == 2).UnitName = "Main pump";
            data.datUnits.Single(u => u.UnitID == 2).datRRs.Single(r => r.RRID == 21).RRName = "Hot summer";
            // This rename is never refreshed: the Rate update names UnitID 2, so the boiler's node
            // with the same RRID 21 must keep "Boiler rate".
            data.datUnits.Single(u => u.UnitID == 1).datRRs.Single(r => r.RRID == 21).RRName = "Boiler winter";
            data.datTanks.Single(t => t.TankID == 5).TankName = "Day tank";
            data.datPipes.Single(p => p.PipeID == 8).Pipename = "Line C";
            // The rename is made on datComponents while the unit's tag row still says C-Seal. The
            // expected "C-Gland" shows that the update reads the component.
            data.datComponents.Single(c => c.ComponentID == 12).Tag = "C-Gland";
            data.datUnits.Single(u => u.UnitID == 2).datLinksInUnits.Single(l => l.LinkID == 32).LinkName = "Discharge";
            var refresh = _events.GetEvent<RefreshTreeEvent>();

            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Update, ID = 2, Type = AFRWindowType.Unit });
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Update, ID = 21, UnitID = 2, Type = AFRWindowType.Rate });
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Update, ID = 5, Type = AFRWindowType.Tank });
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Update, ID = 8, Type = AFRWindowType.Pipe });
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Update, ID = 12, UnitID = 2, Type = AFRWindowType.Component });
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Update, ID = 32, UnitID = 2, Type = AFRWindowType.Link });

            var units = Child(viewModel.Children[0], "Units");
            Assert.Equal(new[] { "Boiler", "Main pump" }, Texts(units.Children));
            // Renaming a unit must leave its three group nodes in place.
            Assert.Equal(new[] { "Events", "Rate Multipliers", "Links" }, Texts(units.Children[1].Children));
            Assert.Equal(new[] { "Hot summer", "Winter" }, Texts(Child(units.Children[1], "Rate Multipliers").Children));
            Assert.Equal(new[] { "Boiler rate" }, Texts(Child(units.Children[0], "Rate Multipliers").Children));
            // "C-Gland" sorts before "C-Motor" but is expected second, so an update renames the
            // node where it stands instead of re-sorting. "Discharge" after "Inlet" below shows
            // the same.
            Assert.Equal(new[] { "C-Motor", "C-Gland" }, Texts(Child(units.Children[1], "Events").Children));
            Assert.Equal(new[] { "Inlet", "Discharge" }, Texts(Child(units.Children[1], "Links").Children));
            Assert.Equal(new[] { "Day tank" }, Texts(Child(viewModel.Children[0], "Tanks").Children));
            Assert.Equal(new[] { "Line A", "Line C" }, Texts(Child(viewModel.Children[0], "Pipes").Children));
        }

        [Fact]
        public void AddCollapsesTheTreeAndSelectsTheNewNode()
        {
            var viewModel = BuildSimulationTree();
            // The nodes are captured before the Add. The assertions then check these same objects,
            // so the expected marks prove the existing nodes were kept, not replaced by new ones.
            var nodes = AllNodes(viewModel).ToList();
            nodes.ForEach(n => n.IsExpanded = true);
            var refresh = _events.GetEvent<RefreshTreeEvent>();

            // Adds link 31 on unit 2, the existing "Inlet" node under Pump.
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Add, ID = 31, UnitID = 2, Type = AFRWindowType.Link });

            var selected = nodes.Where(n => n.IsSelected).ToList();
            Assert.Equal(new[] { "Inlet" }, Texts(selected));
            // Only the path to the new node stays expanded, the leaf included. "Results", "Tanks"
            // and the other groups that were expanded above are collapsed.
            Assert.Equal(new[] { "Elements", "Units", "Pump", "Links", "Inlet" }, Texts(nodes.Where(n => n.IsExpanded)));

            // Clears Inlet's selection so that the next check starts with no node selected.
            selected[0].SetSelectedWithoutSideEffects(false);
            // Unit 1 has no link 31 (the boiler has no links), so no node matches. The tree is
            // still expected to collapse fully, with nothing selected.
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Add, ID = 31, UnitID = 1, Type = AFRWindowType.Link });

            Assert.DoesNotContain(nodes, n => n.IsSelected || n.IsExpanded);

            // A unit Add selects the unit node itself and expands only Elements, Units and Pump.
            refresh.Publish(new RefreshTreeEventArgs { Action = RefreshTreeAction.Add, ID = 2, Type = AFRWindowType.Unit });

            Assert.Equal(new[] { "Pump" }, Texts(nodes.Where(n => n.IsSelected)));
            Assert.Equal(new[] { "Elements", "Units", "Pump" }, Texts(nodes.Where(n => n.IsExpanded)));
        }

        [Fact]
        public void BranchImageFollowsIsExpandedAndLeafHasNone()
        {
            // Branch nodes swap between the closed and open folder images as IsExpanded changes. A
            // presenter built without arguments is a leaf.
            var branch = new AFRTreeNodePresenter(isEndNode: false);
            var leaf = new AFRTreeNodePresenter();

            // Assert.Same requires the very image instances held by CommonImages.Instance, not
            // equal copies.
            Assert.Same(CommonImages.Instance.FolderClosedCyan_16, branch.Image);
            branch.IsExpanded = true;
            Assert.Same(CommonImages.Instance.FolderOpenCyan_16, branch.Image);
            branch.IsExpanded = false;
            Assert.Same(CommonImages.Instance.FolderClosedCyan_16, branch.Image);

            // Expanding a leaf must not give it an image.
            leaf.IsExpanded = true;
            Assert.Null(leaf.Image);
        }
    }
}
