/*
 * Layer subclass with no members of its own; only its type sets group layers apart.
 */
namespace Tiled2Unity
{
	public class GroupLayer : Layer	
	{
		
	}
}
