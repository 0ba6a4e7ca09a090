/*
 * Base for detected items: each provides a detection text and an export text.
 */
namespace Elroto.Tools.SystemCheck.Model {
    public abstract class TypedEntity {
        public abstract string DetectionText { get; }
        public abstract string ExportText { get; }
    }
}
