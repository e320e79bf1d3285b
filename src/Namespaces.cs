/*
 * Namespaces that scripts name in their usings and that hold none of the types they use.
 */
namespace DORTANEX.Debugging { }
namespace DGS.CMS.DM { }
namespace QCAR { }
namespace EE.Wrapper { }
