/*
 * Scrolls a tree left and wraps it from endPoint_X_Asix back to startPoint_X_Asix, both set in the
 * inspector; from level 3 it moves 2 units per second faster.
 */
using UnityEngine;

public class TreeMove: ObjectMove {

	public float startPoint_X_Asix;
	public float endPoint_X_Asix;

	TreeMove ()
	{
	}
	
	#region overridden members of ObjectMove
	protected override void SetStartPosAndEndPos ()
	{
		startPos = startPoint_X_Asix;
		endPos = endPoint_X_Asix;
	}
	#endregion

	protected override void Update ()
	{		
		if (GameController.Instance.HardLevel >= 3) {
			// Unlike BarMove, it does not publish this speed to barSpeend.
			speedChange = speed + 2;
		}
		
		base.Update ();
		
		if (transform.localPosition.x <= endPos) {
			transform.localPosition = new Vector3 (startPos, transform.localPosition.y, 0);
		}
	}
}
