// Stand-in for Prime31's P31 and P31RestKit namespaces, which the game imports but takes nothing from.
namespace P31
{
}

namespace P31RestKit
{
}
