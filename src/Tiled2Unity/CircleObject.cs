/*
 * Circle shape variant of TmxObject that declares no members of its own.
 */
namespace Tiled2Unity
{
	public class CircleObject : TmxObject
	{
	}
}
