/*
 * Scrolls a background tile left and, once it passes the left screen edge, shifts it right by the
 * combined width of all sibling tiles, so the tiles form an endless strip.
 */
using UnityEngine;

public class BackgroundMove: ObjectMove {
	BackgroundMove ()
	{
	}
	
	#region overridden members of ObjectMove
	protected override void SetStartPosAndEndPos ()
	{
		Vector3 scrPos = Camera.main.ScreenToWorldPoint (Vector3.zero);
		
		float halfPartBound = spriteRender.bounds.size.x / 2;
		
		// startPos holds a jump distance, not a position: the tile width times the sibling tile
		// count, e.g. three tiles 10 units wide give 30.
		startPos = spriteRender.bounds.size.x * transform.parent.GetComponentsInChildren<BackgroundMove> ().Length;
		endPos = scrPos.x - halfPartBound;
	}
	#endregion

	protected override void Update ()
	{
		base.Update ();
		
		if (transform.localPosition.x <= endPos) {
			// Adds rather than assigns, so any overshoot past endPos is kept and neighbouring
			// tiles stay joined.
			transform.localPosition += new Vector3 (startPos, 0, 0);
		}
	}
}
