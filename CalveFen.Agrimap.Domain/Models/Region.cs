/*
 * A named region with an optional target area figure.
 */
namespace CalveFen.Agrimap.Domain.Models;

public class Region : Core.Domain.Model
{
    public string? Name { get; set; }
    public string? Code { get; set; }
    public float? TargetArea { get; set; }
}
