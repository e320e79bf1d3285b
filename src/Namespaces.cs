/*
 * Namespaces that scripts name in their usings and that hold none of the types they use.
 */
namespace DORTANEX.Debugging { }
namespace DGS.CMS.DM { }
namespace QCAR { }
namespace EE.Wrapper { }
namespace EE.Controllers { }
namespace EE.Extensions { }
namespace EE.Input { }
namespace EE.Display { }
namespace EE.Networking { }
namespace EE.Data.IBar { }
namespace Interface.States.DefaultStates { }
