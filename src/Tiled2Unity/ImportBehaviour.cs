using UnityEngine;

namespace Tiled2Unity
{
	// This script is added to every prefab, scene and asset imported by the Tiled2Unity in order to determine if the Custom Import or the Scripted Import was used
	public class ImportBehaviour : MonoBehaviour
	{
		public string Tiled2UnityXmlPath = string.Empty;
		public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";		
		
		/// <summary>
		/// Logs an error every frame while the object is present, so an import left in the scene
		/// cannot go unnoticed.
		/// </summary>
		void Update()
		{				
			Debug.LogError(string.Format("ImportBehaviour based on '{0}' left in scene after importing. Check if import was successful and remove this object from scene {1}", Tiled2UnityXmlPath, gameObject.name));	
		}
	}
}
