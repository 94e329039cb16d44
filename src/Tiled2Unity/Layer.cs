/*
 * Abstract base component for imported layers, holding only their 2D offset.
 */
using UnityEngine;

namespace Tiled2Unity
{
	public abstract class Layer : MonoBehaviour
	{
		public Vector2 Offset;
	}
}
