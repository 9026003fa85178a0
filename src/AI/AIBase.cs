/*
 * Declares an empty base class in the AI namespace.
 */
namespace AI {
    public class AIBase {
    }
}
