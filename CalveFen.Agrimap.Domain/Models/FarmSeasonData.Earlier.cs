/*
 * Per-farm, per-season record of crate and tray counts and of the engineer assigned that season.
 * Each row needs both a farm key and a season key.
 */
using CalveFen.Core.Domain;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class FarmSeasonData : Model
    {

        
        /// <summary>
        /// Counts start at 0 for new instances but are nullable, so a stored row can still hold
        /// null.
        /// </summary>
        public int? ReceivedCrates { get; set; } = 0;
        public int? BrokenCrates { get; set; } = 0;
        public int? ReceivedTrays { get; set; } = 0 ;
        public int? NonCompliantTrays { get; set; } = 0;

        public string? AssignedEngineerName { get; set; } = null!;
        public string? AssignedEngineerId { get; set; } = null!;






        [ForeignKey("Farm")]

        public int FarmId { get; set; }
        public Farm Farm { get; set; } = null!;


        [ForeignKey("Season")]

        public int SeasonId { get; set; }
        public Season Season { get; set; } = null!;

    }
}
