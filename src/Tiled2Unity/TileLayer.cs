/*
 * Layer subclass with no members of its own; only its type sets tile layers apart.
 */
using UnityEngine;

namespace Tiled2Unity
{
	public class TileLayer : Layer
	{		
	}
}
