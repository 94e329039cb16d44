/*
 * Layer subclass that adds a single Color field for object layers.
 */
using UnityEngine;

namespace Tiled2Unity
{
	public class ObjectLayer : Layer
	{
		public Color Color;
	}
}
