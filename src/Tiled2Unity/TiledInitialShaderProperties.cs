/*
 * On Awake, gives the renderer's material a white _Color whose alpha is InitialOpacity; this is
 * skipped at full opacity or when the shader has no _Color.
 */
using UnityEngine;

namespace Tiled2Unity
{
	public class TiledInitialShaderProperties : MonoBehaviour
	{
		[Range(0.0f, 1.0f)] 
		public float InitialOpacity = 1.0f;  
		
		void Awake() 
		{
            MeshRenderer mesh = gameObject.GetComponent<MeshRenderer>();
			if ((InitialOpacity != 1.0f) && mesh.material.HasProperty("_Color")) 
			{
                mesh.material.SetColor("_Color", new Color(1, 1, 1, InitialOpacity));
			}
		}
	}
}
