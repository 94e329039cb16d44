using UnityEngine;

namespace Tiled2Unity
{
	/// <summary>
	/// Base of the imported map objects; the subclass alone tells the shape.
	/// </summary>
	public class TmxObject : MonoBehaviour
	{
	}
}
