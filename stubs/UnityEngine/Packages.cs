// Stand-in for the namespaces of UniRx (with UniRx.Triggers) and Cinemachine: the program imports
// them and calls nothing in them.
namespace UniRx
{
    internal static class Imported { }
}

namespace UniRx.Triggers
{
    internal static class Imported { }
}

namespace Cinemachine
{
    internal static class Imported { }
}
