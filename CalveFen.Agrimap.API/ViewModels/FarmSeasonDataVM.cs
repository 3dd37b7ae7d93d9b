/*
 * Holds one farm's counts of crates and trays for a season, each nullable so an unrecorded count
 * stays distinct from zero, plus the assigned engineer and the Season entity.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class FarmSeasonDataVM
    {
        public int Id { get; set; }

        public int? ReceivedCrates { get; set; }

        public int? BrokenCrates { get; set; }

        public int? ReceivedTrays { get; set; }

        public int? NonCompliantTrays { get; set; }

        public string AssignedEngineerName { get; set; }
        public string AssignedEngineerId { get; set; }


        public int FarmId { get; set; }
        public int SeasonId { get; set; }
        public Season Season { get; set; }
    }
}
