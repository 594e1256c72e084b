// Stand-in for the FIMSpace basics package (namespace FIMSpace.Basics): the scripts name the namespace
// and use nothing in it. A namespace exists in C# only if it holds a type, so it holds one small
// internal placeholder type. Not the real package.
namespace FIMSpace.Basics
{
    internal static class NamespacePlaceholder
    {
    }
}
