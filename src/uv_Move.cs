/*
 * Scrolls the renderer's main texture sideways over time.
 */
using UnityEngine;

[System.Serializable]
public class uv_Move : MonoBehaviour {
	
	public virtual void Update ()
	{
		// Offset reaches -1, one texture width, after 10 seconds.
		renderer.material.mainTextureOffset = new Vector2 (-Time.time * 0.1f, 0);
	}
	
	public virtual void Main ()
	{
	}
	
}
