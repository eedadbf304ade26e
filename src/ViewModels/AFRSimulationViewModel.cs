/*
 * Builds and maintains a navigation tree for the open simulation case. The Elements branch lists
 * units (each with event, rate multiplier and link groups), tanks and pipes. The Results branch is
 * a fixed set of result screens. The view model subscribes to file opened, file closed and refresh
 * tree events: opening a file rebuilds the tree and asks for the flow screen to be shown, and
 * closing a file empties the tree and the filter options. A refresh event either triggers the same
 * full rebuild, or relabels or selects one node found by the IDs that BuildTree stored in its
 * screen subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Events;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Interfaces;
using BelneLia.AFR.Modules.Navigation.Screens;
using Microsoft.Practices.Composite.Events;
using Unity;
using Titan.Dal.Models;

using BelneLia.Visualisation.CommonShell;
namespace BelneLia.AFR.Modules.Navigation.ViewModels
{
    /// <summary>
    /// Uses Children, FilterOptions, SelectedFilter and IsFilterVisible from the base class; every
    /// node it creates is an AFRTreeNodePresenter, which SelectNode relies on.
    /// </summary>
    public class AFRSimulationViewModel : SimpleTreeNavigatorViewModel
    {
        #region Member Variables

        /// <summary>
        /// Localized "All" label, kept so UpdateFilterOptions can put it back at index 0 and select
        /// it after the options list has been emptied.
        /// </summary>
        string _filterOptionsAll;
        /// <summary>
        /// Used only in FileOpened, where it resolves the event aggregator that publishes the
        /// show-screen request.
        /// </summary>
        readonly IUnityContainer _container;
        /// <summary>
        /// Used to subscribe to the three events and given to every tree node through its
        /// EventAggregator property. When it is null, no events are subscribed, so nothing here
        /// ever builds the tree.
        /// </summary>
        readonly IEventAggregator _eventAggregator;
        #endregion
        #region Constructor

        public AFRSimulationViewModel(IUnityContainer container, IEventAggregator eventAggregator)
        {
            // The filter box is hidden, but the options are still kept up to date so
            // SelectedFilter always has a value.
            _container = container;
            this.IsFilterVisible = false;
            _eventAggregator = eventAggregator;


            // Populate filter options as per Release3 screenshot.
            this._filterOptionsAll = Resources.Localization.Navigation.lbl_All;
            // The option must be added before the next line reads index 0, which would throw on an
            // empty list.
            this.FilterOptions.Add(_filterOptionsAll);
            SelectedFilter = this.FilterOptions[0];
            SubscribeEvents();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each event maps to one handler: FileOpened, FileClosed or RefreshTree. Without an
        /// aggregator there is nothing to subscribe to, so it returns.
        /// </summary>
        private void SubscribeEvents()
        {
            if (_eventAggregator == null) return;
            _eventAggregator.GetEvent<FileOpenedEvent>().Subscribe(FileOpened);
            _eventAggregator.GetEvent<FileClosedEvent>().Subscribe(FileClosed);
            _eventAggregator.GetEvent<RefreshTreeEvent>().Subscribe(RefreshTree);
        }
        #endregion

        #region Property Bindings
        /// <summary>
        /// Read from the localization resources on every get, so it follows the current resource
        /// culture rather than a cached value.
        /// </summary>
        public string Header
        {
            get { return Resources.Localization.Navigation.lbl_Simulation; }
        }


        /// <summary>
        /// Fixed key that is returned unchanged for every instance.
        /// </summary>
        public string NavigationGroupKey
        {
            get { return "SimulationGroup"; }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// The event argument is ignored. The tree is rebuilt first, through the same Initial path
        /// a refresh event uses, and only then is the flow screen requested in the active location.
        /// Here the aggregator is resolved from the container rather than taken from the field.
        /// </summary>
        private void FileOpened(Object args)
        {
            RefreshTree(new RefreshTreeEventArgs { Action = RefreshTreeAction.Initial });
            _container.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs { ScreenFactoryKey = AFRFlowScreen.FactoryKey, InitialLocation = ScreenLocation.Active });           
        }

        private void RefreshTree(RefreshTreeEventArgs e)
        {
            // Initial discards the whole tree and its filter options and rebuilds them from the
            // current case. Other actions need both ID and Type; if either is null, the event is
            // ignored.
            if (e.Action == RefreshTreeAction.Initial)
            {
                // Both collections must be emptied first: BuildTree appends its two roots to
                // Children, and UpdateFilterOptions appends four labels, so skipping either clear
                // would duplicate them.
                Children.Clear();
                this.FilterOptions.Clear();
                BuildTree();                
            }
            else if(e.ID!=null && e.Type!= null)
            {
                // Only Update and Add do anything here. Any other action, or a window type with no
                // case, falls through without effect.
                switch ((AFRWindowType)e.Type)
                {                    
                    // The unit node is the only node built with ShowUnitWindow set to true. Its
                    // Events, Rate Multipliers and Links group nodes carry the same UnitID, so
                    // that flag is what tells them apart.
                    case AFRWindowType.Unit:
                        if (e.Action == RefreshTreeAction.Update)
                            UpdateUnitText((int)e.ID);
                        // Added to handle node select on Unit addition
                        else if (e.Action == RefreshTreeAction.Add)
                        {
                            // The Add path inserts nothing; it looks for a node the tree already
                            // holds. Every flattened node is collapsed first, so after SelectNode
                            // only the path to the match is open. If nothing matches,
                            // FirstOrDefault returns null and SelectNode returns at once, leaving
                            // the tree fully collapsed. Cast throws if any flattened node is not a
                            // SimpleNavigatorTreeNode.
                            List<SimpleNavigatorTreeNode> newTreeNodes = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
                            foreach (SimpleNavigatorTreeNode node in newTreeNodes)
                            {

                                node.IsExpanded = false;
                            }

                            // Uses the same match as UpdateUnitText: the unit ID plus
                            // ShowUnitWindow, so a group node under the unit is never selected
                            // instead.
                            SimpleNavigatorTreeNode selectedUnitNode = newTreeNodes.FirstOrDefault(node => node.ScreenSubject is AFRUnitScreenSubject &&
                                                                                      ((AFRUnitScreenSubject)node.ScreenSubject).UnitID == e.ID &&
                                                                                      ((AFRUnitScreenSubject)node.ScreenSubject).ShowUnitWindow);
                            SelectNode(selectedUnitNode);
                        }
                        break;                            
                    // Tanks and pipes carry an AFRFlowScreenSubject and are matched on their own
                    // ID alone, with no unit involved.
                    case AFRWindowType.Tank:
                        if (e.Action == RefreshTreeAction.Update)
                            UpdateTankText((int)e.ID);
                        else if (e.Action == RefreshTreeAction.Add)
                        {
                            List<SimpleNavigatorTreeNode> newTreeNodes = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
                            foreach (SimpleNavigatorTreeNode node in newTreeNodes)
                            {
                                node.IsExpanded = false;
                            }

                            // Tank leaves are the only nodes given a TankID, so this finds the
                            // leaf built from the tanks list in BuildTree.
                            SimpleNavigatorTreeNode selectedTankNode = newTreeNodes.FirstOrDefault(node => node.ScreenSubject is AFRFlowScreenSubject &&
                                                                                      ((AFRFlowScreenSubject)node.ScreenSubject).TankID == e.ID);
                            SelectNode(selectedTankNode);
                        }
                        break;
                    case AFRWindowType.Pipe:
                        if (e.Action == RefreshTreeAction.Update)
                            UpdatePipeText((int) e.ID);
                        else if (e.Action == RefreshTreeAction.Add)
                        {
                            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
                            foreach (SimpleNavigatorTreeNode node in children)
                            {
                                node.IsExpanded = false;
                            }

                            // Pipe leaves are the only nodes given a PipeID, so this match selects
                            // the leaf under the Pipes group.
                            SimpleNavigatorTreeNode selectedPipeNode = children.FirstOrDefault(node => node.ScreenSubject is AFRFlowScreenSubject && ((AFRFlowScreenSubject)node.ScreenSubject).PipeID == e.ID);
                            SelectNode(selectedPipeNode);
                        }
                        break;
                    // Component events are leaves under a unit's Events group. Update matches on
                    // both component ID and unit ID.
                    case AFRWindowType.Component:
                        if (e.Action == RefreshTreeAction.Update)
                            UpdateEventText((int)e.ID,(int)e.UnitID);
                        else if(e.Action == RefreshTreeAction.Add)
                        {
                            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
                            foreach (SimpleNavigatorTreeNode node in children)
                            {
                                node.IsExpanded = false;
                            }

                            // Unlike the Update path, this match ignores UnitID. If the same
                            // component is listed under several units, the first event node in
                            // flattened order is selected.
                            SimpleNavigatorTreeNode selectedEventNode = children.FirstOrDefault(node => node.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)node.ScreenSubject).EventID == e.ID);
                            SelectNode(selectedEventNode);
                        }
                        break;
                    // Rate multiplier leaves are matched on both the rate multiplier ID and the
                    // unit ID, for Update and for Add.
                    case AFRWindowType.Rate:
                        if (e.Action == RefreshTreeAction.Update)
                            UpdateRRText((int)e.ID,(int)e.UnitID);
                        else if (e.Action == RefreshTreeAction.Add)
                        {
                            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
                            foreach (SimpleNavigatorTreeNode node in children)
                            {
                                node.IsExpanded = false;
                            }

                            // Both IDs must match, so a node with the same rate multiplier ID
                            // under another unit is never selected.
                            SimpleNavigatorTreeNode selectedRateNode = children.FirstOrDefault(node => node.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)node.ScreenSubject).RateMultiplierID == e.ID && ((AFRUnitScreenSubject)node.ScreenSubject).UnitID == e.UnitID);
                            SelectNode(selectedRateNode);
                        }
                        break;
                    // Link leaves are matched the same way as rate multipliers: link ID together
                    // with unit ID.
                    case AFRWindowType.Link:
                        if (e.Action == RefreshTreeAction.Update)
                            UpdateLinkText((int)e.ID, (int)e.UnitID);
                        else if (e.Action == RefreshTreeAction.Add)
                        {
                            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
                            foreach (SimpleNavigatorTreeNode node in children)
                            {
                                node.IsExpanded = false;
                            }

                            // Checks the link ID and then the owning unit ID, the same pair
                            // UpdateLinkText uses to find the node.
                            SimpleNavigatorTreeNode selectedLinkNode = children.FirstOrDefault(node => node.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)node.ScreenSubject).LinkID == e.ID && ((AFRUnitScreenSubject)node.ScreenSubject).UnitID == e.UnitID);
                            SelectNode(selectedLinkNode);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The database is read only after a matching node is found, so an ID that has no node
        /// costs no lookup. The label is replaced with the unit's current UnitName.
        /// </summary>
        private void UpdateUnitText(int ID)
        {
            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
            SimpleNavigatorTreeNode node = children.FirstOrDefault(x => x.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)x.ScreenSubject).UnitID == ID && ((AFRUnitScreenSubject)x.ScreenSubject).ShowUnitWindow);
            if (node != null)
            {
                var unit = DatabaseHelper.GetUnitByID(ID);
                node.Text = unit.UnitName;
            }
        }
        /// <summary>
        /// Finds the tank leaf by TankID and replaces its label with the TankName reloaded from the
        /// database.
        /// </summary>
        private void UpdateTankText(int ID)
        {
            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
            SimpleNavigatorTreeNode node = children.FirstOrDefault(x => x.ScreenSubject is AFRFlowScreenSubject && ((AFRFlowScreenSubject)x.ScreenSubject).TankID == ID);
            if (node != null)
            {
                var tank = DatabaseHelper.GetTankByID(ID);
                node.Text = tank.TankName;
            }
        }

        /// <summary>
        /// Finds the pipe leaf by PipeID and replaces its label with the Pipename reloaded from the
        /// database.
        /// </summary>
        private void UpdatePipeText(int ID)
        {
            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
            SimpleNavigatorTreeNode node = children.FirstOrDefault(x => x.ScreenSubject is AFRFlowScreenSubject && ((AFRFlowScreenSubject)x.ScreenSubject).PipeID == ID);
            if (node != null)
            {
                var pipe = DatabaseHelper.GetPipeByID(ID);
                node.Text = pipe.Pipename;
            }
        }

        /// <summary>
        /// The new label is the component's Tag, the same field BuildTree used as the event node's
        /// text.
        /// </summary>
        private void UpdateEventText(int ID,int unitID)
        {
            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
            SimpleNavigatorTreeNode node = children.FirstOrDefault(x => x.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)x.ScreenSubject).EventID == ID && ((AFRUnitScreenSubject)x.ScreenSubject).UnitID == unitID);
            if (node != null)
            {
                var component = DatabaseHelper.GetComponentByID(ID);
                node.Text = component.Tag;
            }
        }

        /// <summary>
        /// The unit is loaded first because GetRRFromRRID takes the unit object, not its ID, to
        /// find the rate multiplier whose RRName becomes the label.
        /// </summary>
        private void UpdateRRText(int rrID,int unitID)
        {
            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
            SimpleNavigatorTreeNode node = children.FirstOrDefault(x => x.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)x.ScreenSubject).RateMultiplierID == rrID && ((AFRUnitScreenSubject)x.ScreenSubject).UnitID == unitID);
            if (node != null)
            {
                var unit = DatabaseHelper.GetUnitByID(unitID);
                var rate = DatabaseHelper.GetRRFromRRID(unit, rrID);
                node.Text = rate.RRName;
            }
        }

        /// <summary>
        /// The link is looked up by unit ID and link ID together, the same pair used to find the
        /// node, and its LinkName becomes the label.
        /// </summary>
        private void UpdateLinkText(int linkID,int unitID)
        {
            List<SimpleNavigatorTreeNode> children = (Children.Flatten(x => x.Children)).Cast<SimpleNavigatorTreeNode>().ToList();
            SimpleNavigatorTreeNode node = children.FirstOrDefault(x => x.ScreenSubject is AFRUnitScreenSubject && ((AFRUnitScreenSubject)x.ScreenSubject).LinkID == linkID && ((AFRUnitScreenSubject)x.ScreenSubject).UnitID == unitID); 
            if (node != null)
            {
                var link = DatabaseHelper.GetLinkByLinkID(unitID, linkID);
                node.Text = link.LinkName;
            }          
        }

        // This method Selects the newly added node in the tree control
        private void SelectNode(SimpleNavigatorTreeNode nodeToSelect)
        {
            // A null argument also fails this type test, so a failed lookup in RefreshTree ends
            // here without any change.
            if (!(nodeToSelect is AFRTreeNodePresenter)) 
                return;

            SimpleNavigatorTreeNode node = nodeToSelect;
            // The list starts with the target node. Ancestors are inserted at index 0, so the list
            // ends up ordered from the root down to the target.
            List<AFRTreeNodePresenter> parentNodes = new List<AFRTreeNodePresenter> { (AFRTreeNodePresenter)node };

            // The walk stops at the first owner that is not an AFRTreeNodePresenter, such as the
            // owner of a top-level node. Example: a link leaf yields [Elements, Units, unit node,
            // Links, link leaf].
            while (node.Owner is AFRTreeNodePresenter)
            {
                parentNodes.Insert(0, (AFRTreeNodePresenter)node.Owner);
                node = (AFRTreeNodePresenter)node.Owner;
            }

            foreach (AFRTreeNodePresenter item in parentNodes)
            {
                // Every node on the path is expanded, the target included, so it is visible in the
                // tree control.
                item.IsExpanded = true;
            }

            // The last entry is always the target node itself, because the list was seeded with it
            // and ancestors only go in at the front.
            parentNodes.Last().SetSelectedWithoutSideEffects(true);
        }

        /// <summary>
        /// Empties the tree and all filter options, including "All". The options stay empty until
        /// the next Initial rebuild, and SelectedFilter is not reset here.
        /// </summary>
        private void FileClosed(object obj)
        {
            Children.Clear();

            this.FilterOptions.Clear();
        }

        /// <summary>
        /// Reads everything from DatabaseHelper.CurrentCaseObject and builds two roots: Elements
        /// and Results. It expects Children and FilterOptions to have been cleared by the caller.
        /// </summary>
        private void BuildTree()
        {
            datCase data = DatabaseHelper.CurrentCaseObject;

            // Sorting by ID gives a stable display order. Tanks come from a helper call rather
            // than straight from the case object.
            IOrderedEnumerable<datUnit> units = data.datUnits.OrderBy(x => x.UnitID);
            IOrderedEnumerable<datTank> tanks = DatabaseHelper.GetTanksWithOutManifolds(0L).OrderBy(x => x.TankID);
            IOrderedEnumerable<datPipe> pipes = data.datPipes.OrderBy(x => x.PipeID);

            // Group nodes carry a screen factory key but no screen subject, so none of the ID
            // matches in RefreshTree can ever hit them.
            AFRTreeNodePresenter equipment = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Elements,EventAggregator = _eventAggregator,ScreenFactoryKey  = AFRScreenFactoryKeys.AFRFlowScreenFactory
            };

            AFRTreeNodePresenter unitsList = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Units, EventAggregator = _eventAggregator, ScreenFactoryKey = AFRScreenFactoryKeys.AFRFlowScreenFactory
            };
            foreach (datUnit unit in units)
            {
                // ShowUnitWindow is set only here, which is what UpdateUnitText and the Unit Add
                // path use to find this node.
                AFRTreeNodePresenter unitNode = new AFRTreeNodePresenter(isEndNode: false)
                {
                    Text = unit.UnitName,EventAggregator= _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRUnitScreenFactory,
                    ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID, ShowUnitWindow = true }
                };
                // Carries only the unit ID, so it sits under the unit node but never satisfies a
                // match that needs an event, rate or link ID.
                AFRTreeNodePresenter eventsNode = new AFRTreeNodePresenter(isEndNode: false)
                {
                    Text = Resources.Localization.Navigation.lbl_Events, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRUnitScreenFactory,
                    ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID }
                };
                // Only this unit's tag rows whose Tag starts with "C" are used, in ComponentID
                // order.
                var components = unit.datXMLComponentTags.Where(x => x.UnitID == unit.UnitID && x.Tag.StartsWith("C")).OrderBy(x => x.ComponentID);
                foreach (var value in components)
                {
                    // Rows without a ComponentID are skipped. Components the helper cannot find,
                    // returned as null, are skipped too.
                    if (value.ComponentID != null)
                    {
                        var component = DatabaseHelper.GetComponentByID((long)value.ComponentID);
                        // Duplicates are detected by label text. Two tag rows that resolve to
                        // components with the same Tag produce one leaf, and the first one in
                        // ComponentID order supplies its EventID.
                        if(component != null && !eventsNode.Children.Cast<AFRTreeNodePresenter>().Any(x => x.Text == component.Tag))
                        eventsNode.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
                        {
                            Text = component.Tag,EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRUnitScreenFactory,
                            ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID, EventID = component.ComponentID }                            
                        });
                    }
                }
                unitNode.Children.Add(eventsNode);
                AFRTreeNodePresenter rateMultipliersNode = new AFRTreeNodePresenter(isEndNode: false)
                {
                    Text = Resources.Localization.Navigation.lbl_RateMultipliers, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRUnitScreenFactory,
                    ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID }
                };
                // Each rate row is resolved through GetRRFromRRID. Rows that resolve to null are
                // skipped, and leaves store the row's RRID as RateMultiplierID.
                var rates = unit.datRRs.Where(x => x.UnitID == unit.UnitID).OrderBy(x => x.RRID);
                foreach (var value in rates)
                {
                    datRR rate = DatabaseHelper.GetRRFromRRID(unit, value.RRID);
                    if (rate != null)
                    {
                        // As with events, a second rate multiplier with an RRName already shown
                        // under this unit is not added.
                        if(!rateMultipliersNode.Children.Cast<AFRTreeNodePresenter>().Any(x => x.Text == rate.RRName))
                        rateMultipliersNode.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
                        {
                            Text = rate.RRName, EventAggregator = _eventAggregator,ScreenFactoryKey = AFRScreenFactoryKeys.AFRUnitScreenFactory,
                            ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID, RateMultiplierID = value.RRID }
                        });
                    }
                }
                unitNode.Children.Add(rateMultipliersNode);
                AFRTreeNodePresenter linksNode = new AFRTreeNodePresenter(isEndNode: false)
                {
                    Text = Resources.Localization.Navigation.lbl_Links, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRUnitScreenFactory,
                    ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID }
                };
                // Links are read through the unit's link rows in LinkID order and resolved by unit
                // ID and link ID. Null results are skipped.
                var links = unit.datLinksInUnits.Where(x => x.UnitID == unit.UnitID).OrderBy(x => x.LinkID);
                foreach (var value in links)
                {
                    var link = DatabaseHelper.GetLinkByLinkID(unit.UnitID, value.LinkID);
                    if (link != null)
                    {
                        // Duplicate link names under one unit collapse to the first link in LinkID
                        // order.
                        if(!linksNode.Children.Cast<AFRTreeNodePresenter>().Any(x => x.Text == link.LinkName))
                        linksNode.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
                        {
                            Text = link.LinkName, EventAggregator = _eventAggregator,ScreenFactoryKey = AFRScreenFactoryKeys.AFRUnitScreenFactory,
                            ScreenSubject = new AFRUnitScreenSubject { UnitID = unit.UnitID, LinkID = value.LinkID }
                        });
                    }
                }
                unitNode.Children.Add(linksNode);
                // The unit node joins the Units group only after its three groups have been
                // filled.
                unitsList.Children.Add(unitNode);               
            }
            AFRTreeNodePresenter tanksList = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Tanks, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRFlowScreenFactory
            };
            foreach (datTank tank in tanks)
            {
                // Tank leaves carry only a TankID, which UpdateTankText and the Tank Add path
                // match on.
                tanksList.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
                {
                    Text = tank.TankName, EventAggregator = _eventAggregator, ScreenFactoryKey = AFRScreenFactoryKeys.AFRFlowScreenFactory,
                    ScreenSubject = new AFRFlowScreenSubject { TankID = tank.TankID }
                });
            }
            AFRTreeNodePresenter pipesList = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Pipes, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRFlowScreenFactory
            };
            foreach (datPipe pipe in pipes)
            {
                // Pipe leaves carry only a PipeID, which UpdatePipeText and the Pipe Add path
                // match on.
                pipesList.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
                {
                    Text = pipe.Pipename, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRFlowScreenFactory,
                    ScreenSubject = new AFRFlowScreenSubject { PipeID = pipe.PipeID }
                });
            }
            // This root and the Unit, Pipe, Tank and Spare result groups get only Text, with no
            // event aggregator, factory key or subject. Only their leaves carry those.
            AFRTreeNodePresenter results = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Results,
            };
            // Culpability is a leaf placed directly under Results instead of in a sub-group.
            AFRTreeNodePresenter culpability = new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Culpability, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.Culpability ,Header = Resources.Localization.Navigation.lbl_Culpability}
            };
            AFRTreeNodePresenter unitResults = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Unit
            };
            // Each result leaf pairs a ResultsType with a Header equal to its own label, which is
            // all the result screen factory receives through the subject.
            unitResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Capacity, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.UnitCapacity, Header = Resources.Localization.Navigation.lbl_Capacity }
            });
            unitResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_CapacityOverTime, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.CapacityOverTime ,Header = Resources.Localization.Navigation.lbl_CapacityOverTime }
            });
            unitResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Convergence, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.UnitConvergence, Header = Resources.Localization.Navigation.lbl_Convergence }
            });
            AFRTreeNodePresenter pipeResults = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Pipe
            };
            pipeResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Production, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.PipeProduction,Header = Resources.Localization.Navigation.lbl_Production }
            });
            pipeResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Flows, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.PipeFlows ,Header = Resources.Localization.Navigation.lbl_Flows }
            });
            AFRTreeNodePresenter tankResults = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Tank
            };
            tankResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Levels, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.TankLevels,Header = Resources.Localization.Navigation.lbl_Levels }
            });
            tankResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Events, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.TankEvents,Header = Resources.Localization.Navigation.lbl_Events }
            });
            AFRTreeNodePresenter spareResults = new AFRTreeNodePresenter(isEndNode: false)
            {
                Text = Resources.Localization.Navigation.lbl_Spare
            };
            spareResults.Children.Add(new AFRTreeNodePresenter(isEndNode: true)
            {
                Text = Resources.Localization.Navigation.lbl_Coverage, EventAggregator = _eventAggregator, ScreenFactoryKey = BelneLia.AFR.Infrastructure.AFRScreenFactoryKeys.AFRResultScreenFactory,
                ScreenSubject = new AFRResultScreenSubject { ResultType = BelneLia.AFR.Infrastructure.ResultsType.SpareCoverage,Header = Resources.Localization.Navigation.lbl_Coverage }
            });
            // The branches are attached after all their children exist. Children then gets exactly
            // two roots, in the order Elements, Results.
            equipment.Children.Add(unitsList);
            equipment.Children.Add(tanksList);
            equipment.Children.Add(pipesList);
            results.Children.Add(culpability);
            results.Children.Add(unitResults);
            results.Children.Add(pipeResults);
            results.Children.Add(tankResults);
            results.Children.Add(spareResults);
            Children.Add(equipment);
            Children.Add(results);
            // Filter options are refilled on every Initial rebuild, which has emptied them.
            UpdateFilterOptions();
        }
        private void UpdateFilterOptions()
        {

            // FileClosed and the rebuild also remove "All", so it is put back at index 0 to stay
            // the first choice.
            if (!this.FilterOptions.Contains(this._filterOptionsAll))
                this.FilterOptions.Insert(0, this._filterOptionsAll);

            // After a clear, the list becomes [All, Units, Tanks, Nodes, Pipes]. Calling this
            // without a clear first would append the four labels again.
            FilterOptions.Add(Resources.Localization.Navigation.lbl_Units);
            FilterOptions.Add(Resources.Localization.Navigation.lbl_Tanks);
            FilterOptions.Add(Resources.Localization.Navigation.lbl_Nodes);
            FilterOptions.Add(Resources.Localization.Navigation.lbl_Pipes);

            // Selection is reset to "All" after every rebuild, whatever was selected before.
            this.SelectedFilter = _filterOptionsAll;
        }
        #endregion
        /// <summary>
        /// Both values are ignored. The only effect is to raise PropertyChanged for SelectedFilter;
        /// the tree is not filtered here.
        /// </summary>
        protected override void OnSelectedFilterChanged(string oldValue, string newValue)
        {
            OnPropertyChanged("SelectedFilter");
        }
    }
}
