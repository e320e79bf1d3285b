/*
 * The EE namespaces the iBar kiosk's scripts name in their using directives.
 */
namespace EE.Input
{
}

namespace EE.Display
{
}

namespace EE.Networking
{
}

namespace EE.Data.IBar
{
}
