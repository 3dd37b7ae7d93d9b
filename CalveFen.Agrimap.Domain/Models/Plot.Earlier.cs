/*
 * Entity for one plot inside a required farm. It holds planning, planting, harvest, soil and
 * accessibility data, plus optional links to a culture, an expected variety, a planted variety, a
 * season and a nursery. It also owns a collection of soil readings.
 */
#nullable enable

using CalveFen.Core.Domain;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Plot : Model
    {

        public string Name { get; set; } = null!;
        public string? Overlay { get; set; }
        public string? MonitoringId { get; set; }
        public float? Area { get; set; }
        /// <summary>
        /// PlantedArea and Area are separate nullable values, and nothing here keeps PlantedArea at
        /// or below Area.
        /// </summary>
        public float? PlantedArea { get; set; }
        public string? Status { get; set; }

        public float? Investment_Amount { get; set; }
        public string? Color { get; set; }

        public string? Description { get; set; }
        public AccessibilityTypes? Accessibility { get; set; }
        public DateTime? ExpectedHarvestDate { get; set; }
        public DateTime? ExpectedSowingDate { get; set; }
        public float? ExpectedTonnage { get; set; }
        public int? PlantNbr { get; set; }
        public CrateTypes? CrateType { get; set; }

        /// <summary>
        /// CrateNbr and BrokenCrateNbr are independent counts; the broken count is not subtracted
        /// from the total here.
        /// </summary>
        public int? CrateNbr { get; set; }

        public int? BrokenCrateNbr { get; set; }


        public int? Density { get; set; }
        /// <summary>
        /// These boolean flags default to false. Most other fields are nullable and stay null when
        /// unset.
        /// </summary>
        public bool ZRP { get; set; } = false;
        public bool MechanicalHarvesting { get; set; } = false;
        public float? HarvestRate { get; set; }
        public DateTime? PlantingStartDate { get; set; }
        public DateTime? PlantingEndDate { get; set; }
        public float? PlantingRate { get; set; }
        public PlantingTypes? PlantingType { get; set; }


        /// <summary>
        /// InterleafArea can hold a value even when Interleaf is false, since no check ties the two
        /// together.
        /// </summary>
        public bool Interleaf { get; set; } = false;
        public float? InterleafArea { get; set; }
        public SoilTypes? SoilType { get; set; }
        public string? CulturalPrecedents { get; set; }

        public PlotDestinations? Destination { get; set; }
        public bool Mulch { get; set; } = false;

        public ICollection<PlotSoilData>? PlotSoilDatas { get; set; }
        [ForeignKey("Farm")]
        public int FarmId { get; set; }
        public Farm Farm { get; set; } = null!;

        [ForeignKey("Culture")]
        public int? CultureId { get; set; }
        public Culture? Culture { get; set; }

        /// <summary>
        /// Two keys point at the same Variety type, so each ForeignKey attribute states which
        /// integer column backs which navigation.
        /// </summary>
        [ForeignKey("ExpectedVariety")]
        public int? ExpectedVarietyId { get; set; }
        public Variety? ExpectedVariety { get; set; }

        [ForeignKey("PlantedVariety")]
        public int? PlantedVarietyId { get; set; }
        public Variety? PlantedVariety { get; set; }

        [ForeignKey("Season")]
        public int? SeasonId { get; set; }
        public Season? Season { get; set; }


  

        

        [ForeignKey("Nursery")]

        public int? NurseryId { get; set; }
        public Nursery? Nursery { get; set; }




    }

}
