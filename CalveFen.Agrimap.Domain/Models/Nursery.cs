/*
 * A nursery, referenced optionally by farms through NurseryId.
 */
namespace CalveFen.Agrimap.Domain.Models;

public class Nursery : Core.Domain.Model
{
    public string Name { get; set; }
    public string? Code { get; set; }
}
