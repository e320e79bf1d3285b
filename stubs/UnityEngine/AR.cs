// Stand-in for Unity 4's MeshFilter (the mesh itself is not modelled), for the AR behaviours that remove it.
namespace UnityEngine
{
	public partial class MeshFilter : Component { }
}
