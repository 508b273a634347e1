// Stands in for Unity's Graphics: accepts draw calls and does not render. Drawn (not a Unity API) lets
// the host program or a test see each mesh that reached the engine.
using System;

namespace UnityEngine
{
	public static class Graphics
	{
		public static Action<Mesh, Vector3, Material> Drawn;

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
		{
			if (Drawn != null)
				Drawn(mesh, position, material);
		}
	}
}
