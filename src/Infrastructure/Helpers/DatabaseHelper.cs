using System.Collections.Generic;
using System.Linq;
using Titan.Dal.Models;

namespace BelneLia.AFR.Infrastructure.Helpers
{
    /// <summary>
    /// The open case, and lookups in it; each lookup gives null when nothing matches.
    /// </summary>
    public static class DatabaseHelper
    {
        public static datCase CurrentCaseObject { get; set; }

        public static datUnit GetUnitByID(long unitID)
        {
            return CurrentCaseObject.datUnits.FirstOrDefault(x => x.UnitID == unitID);
        }

        public static datTank GetTankByID(long tankID)
        {
            return CurrentCaseObject.datTanks.FirstOrDefault(x => x.TankID == tankID);
        }

        public static datPipe GetPipeByID(long pipeID)
        {
            return CurrentCaseObject.datPipes.FirstOrDefault(x => x.PipeID == pipeID);
        }

        public static datComponent GetComponentByID(long componentID)
        {
            return CurrentCaseObject.datComponents.FirstOrDefault(x => x.ComponentID == componentID);
        }

        /// <summary>
        /// The rate multiplier with that ID in the given unit.
        /// </summary>
        public static datRR GetRRFromRRID(datUnit unit, long rrID)
        {
            return unit == null ? null : unit.datRRs.FirstOrDefault(x => x.RRID == rrID);
        }

        /// <summary>
        /// The link with that ID in the given unit.
        /// </summary>
        public static datLinksInUnit GetLinkByLinkID(long unitID, long linkID)
        {
            var unit = GetUnitByID(unitID);
            return unit == null ? null : unit.datLinksInUnits.FirstOrDefault(x => x.LinkID == linkID);
        }

        /// <summary>
        /// The tanks of the open case that are not manifolds. The case in memory is the only one,
        /// so the case ID selects nothing further.
        /// </summary>
        public static IEnumerable<datTank> GetTanksWithOutManifolds(long caseID)
        {
            return CurrentCaseObject.datTanks.Where(x => !x.IsManifold);
        }
    }
}
