/*
 * In-memory model of a simulation case, as the example program reads it with XmlSerializer. A case
 * holds units, tanks, pipes, components and five lists of plain ID-and-name records. Each unit
 * holds its placed component tags, rate multipliers and links. The constructors of datCase and
 * datUnit start every list empty, so a case or unit with no entries still has empty lists rather
 * than null. Objects refer to each other by integer IDs, which the DatabaseHelper lookups compare
 * against long arguments.
 */
using System.Collections.Generic;

namespace Titan.Dal.Models
{
    /// <summary>
    /// One simulation case, held in memory.
    /// </summary>
    public class datCase
    {
        public datCase()
        {
            datUnits = new List<datUnit>();
            datTanks = new List<datTank>();
            datPipes = new List<datPipe>();
            datComponents = new List<datComponent>();
            datFlowProfiles = new List<datRecord>();
            datSpares = new List<datRecord>();
            datSchedules = new List<datRecord>();
            datUncertainties = new List<datRecord>();
            datEventTypes = new List<datRecord>();
        }

        public List<datUnit> datUnits { get; set; }
        public List<datTank> datTanks { get; set; }
        public List<datPipe> datPipes { get; set; }
        public List<datComponent> datComponents { get; set; }
        public List<datRecord> datFlowProfiles { get; set; }
        public List<datRecord> datSpares { get; set; }
        public List<datRecord> datSchedules { get; set; }
        public List<datRecord> datUncertainties { get; set; }
        public List<datRecord> datEventTypes { get; set; }
    }

    public class datUnit
    {
        public datUnit()
        {
            datXMLComponentTags = new List<datXMLComponentTag>();
            datRRs = new List<datRR>();
            datLinksInUnits = new List<datLinksInUnit>();
        }

        /// <summary>
        /// DatabaseHelper.GetUnitByID matches on this ID, and each unit diagram is keyed by it;
        /// tags, rate multipliers and links repeat it as their own UnitID.
        /// </summary>
        public int UnitID { get; set; }
        public string UnitName { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public List<datXMLComponentTag> datXMLComponentTags { get; set; }
        public List<datRR> datRRs { get; set; }
        public List<datLinksInUnit> datLinksInUnits { get; set; }
    }

    public class datTank
    {
        public int TankID { get; set; }
        public string TankName { get; set; }
        /// <summary>
        /// DatabaseHelper.GetTanksWithOutManifolds leaves out tanks with this set.
        /// </summary>
        public bool IsManifold { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class datPipe
    {
        public int PipeID { get; set; }
        public string Pipename { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class datComponent
    {
        public int ComponentID { get; set; }
        public string Tag { get; set; }
    }

    /// <summary>
    /// A component's tag as placed on a unit's diagram.
    /// </summary>
    public class datXMLComponentTag
    {
        public int UnitID { get; set; }
        /// <summary>
        /// Nullable, so a placed tag may have no component behind it.
        /// </summary>
        public int? ComponentID { get; set; }
        public string Tag { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>
    /// A rate multiplier of a unit.
    /// </summary>
    public class datRR
    {
        /// <summary>
        /// GetRRFromRRID searches only one unit's list and returns the first match, so this ID only
        /// needs to be distinct within its unit for lookups to work.
        /// </summary>
        public int RRID { get; set; }
        public string RRName { get; set; }
        public int UnitID { get; set; }
    }

    public class datLinksInUnit
    {
        public int UnitID { get; set; }
        /// <summary>
        /// GetLinkByLinkID first finds the unit by ID and then searches only that unit's links. A
        /// link ID repeated in another unit is therefore not confused with this one.
        /// </summary>
        public int LinkID { get; set; }
        public string LinkName { get; set; }
    }

    /// <summary>
    /// A plain record of the reliability data lists (flow profiles, spares, schedules,
    /// uncertainties, event types).
    /// </summary>
    public class datRecord
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
