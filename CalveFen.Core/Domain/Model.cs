/*
 * Base for stored types; Id is the key that the lookups and Delete use.
 */
namespace CalveFen.Core.Domain {
    public class Model {
        public int Id { get; set; }
    }
}
