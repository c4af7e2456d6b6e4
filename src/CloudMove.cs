/*
 * Scrolls a cloud left and wraps it back to just beyond the right screen edge once it has fully
 * left the screen on the left.
 */
using UnityEngine;

public class CloudMove: ObjectMove {
	
	CloudMove ()
	{
	}
	
	#region overridden members of ObjectMove
	protected override void SetStartPosAndEndPos ()
	{
		Vector3 scrPos = Camera.main.ScreenToWorldPoint (Vector3.zero);
			
		float halfPartBound = spriteRender.bounds.size.x / 2;
		
		startPos = -scrPos.x + halfPartBound;
		endPos = scrPos.x - halfPartBound;
	}
	#endregion

	protected override void Update ()
	{
		base.Update ();
		
		if (transform.localPosition.x <= endPos) {
			// Assigning startPos drops any overshoot, unlike BackgroundMove, which adds a width.
			transform.localPosition = new Vector3 (startPos, transform.localPosition.y, 0);
		}
	}
}
