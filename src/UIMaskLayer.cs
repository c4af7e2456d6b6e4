/*
 * Sizes a RectTransform at Start to cover the screen, keeping the 1080×1920 design size in the
 * limiting dimension and stretching the other to the screen's aspect.
 */
using UnityEngine;

public class UIMaskLayer : MonoBehaviour
{
	private float timeSum;

	UIMaskLayer ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		int width = Screen.width;
		int height = Screen.height;
		
		int designWidth = 1080;
		int designHeight = 1920;
		
		float designRatio = (float)designWidth / designHeight;
		float screenRatio = (float)width / height;
		
		// A wider screen keeps the height and widens: 1440×1920 has ratio 0.75 > 0.5625, so the
		// width becomes floor(1920 × 0.75) = 1440; a taller screen keeps the width and raises the
		// height.
		if (designRatio < screenRatio) {
			designWidth = Mathf.FloorToInt (designHeight * screenRatio);
		} else if(designRatio > screenRatio){
			designHeight = Mathf.FloorToInt (designWidth / screenRatio);
		}
		
		RectTransform rt = transform as RectTransform;
		// Objects without a RectTransform are left unchanged.
		if (rt != null) {
			rt.sizeDelta = new Vector2 (designWidth, designHeight);
		}
	}
}
