namespace Tiled2Unity
{
	/// <summary>
	/// The shape is told by the type; no members are added to TmxObject.
	/// </summary>
	public class PolygonObject : TmxObject
	{
		// Note: This class is empty because public members are used to create prefabs from this Unity class
	}
}
