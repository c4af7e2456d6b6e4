/*
 * Scales a sprite horizontally at Awake so that it spans the camera's visible width.
 */
using UnityEngine;

namespace TorlaRio.ZenveTro
{
	public class StretchWithScreen : MonoBehaviour
	{
		SpriteRenderer sr;

		StretchWithScreen ()
		{
		}
	
		// Use this for initialization
		void Awake ()
		{
			sr = GetComponent<SpriteRenderer> ();

			ResizeToScreen ();
		}
		
		void ResizeToScreen ()
		{
			// Resetting the x scale to 1 first makes bounds report the unscaled width, so repeated
			// calls do not compound.
			transform.localScale = new Vector3 (1, transform.localScale.y, 1);
	
			float width = sr.bounds.size.x;
	
			float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
			// Visible width comes from the orthographic height and the aspect: size 5 on 1080×1920
			// gives 10 × 1080 / 1920 = 5.625 units.
			float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
	
			transform.localScale = new Vector3 (worldScreenWidth / width, transform.localScale.y, 1);
		}
	}
}
