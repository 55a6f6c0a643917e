/*
 * Marker attribute with no members. It is internal and sealed, so only this assembly can apply it.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
