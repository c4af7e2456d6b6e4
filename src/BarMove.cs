/*
 * Moves a platform bar from beyond the right screen edge to past the left edge, where it
 * deactivates itself. Once its right end is distanceCheck left of the check point, it asks
 * GameController to spawn the next bar. Bars are pooled: enabling one resets it to the start and,
 * from level 4, re-enables its obstacles. From level 3 the bar speed rises and is published in the
 * static barSpeend, which Player reads.
 */
using UnityEngine;

public class BarMove: ObjectMove {
	
	private float halfPartBound;
	private bool triggerSpawn;
	[SerializeField]
	private bool firstBar;
	
	[HideInInspector]
	public static float barSpeend = 1;
	public GameObject[] obstacles;
	
	BarMove ()
	{
	}
	
	#region overridden members of ObjectMove
	protected override void SetStartPosAndEndPos ()
	{
		Vector3 scrPos = Camera.main.ScreenToWorldPoint (Vector3.zero);
		
		float halfPartBound = spriteRender.bounds.size.x / 2;
		
		// ScreenToWorldPoint(zero) gives the bottom-left corner, so -scrPos.x mirrors the left
		// edge to the right; the bar starts half a width plus 0.5 beyond it.
		startPos = -scrPos.x + halfPartBound + 0.5f;
		
		endPos = scrPos.x - halfPartBound - 1;
		
		if (!firstBar) {
			// Only a bar marked firstBar stays visible at start; the others wait inactive until
			// SpawnBar enables them.
			gameObject.SetActive (false);
		}
	}
	#endregion

	protected override void Awake ()
	{
		base.Awake ();
		
		//Cache
		halfPartBound = spriteRender.bounds.size.x / 2;
	}

	protected override void Update ()
	{
		if (GameController.Instance.HardLevel >= 3) {
			speedChange = speed + 2;
			barSpeend = speedChange;
		}
		
		base.Update ();
		
		if (transform.localPosition.x <= endPos) {
			gameObject.SetActive (false);
		}
		
		// triggerSpawn limits each activation to one spawn request; OnEnable clears it when the
		// bar is reused.
		if (GameController.Instance.checkPoint.localPosition.x - (transform.localPosition.x + halfPartBound) >= GameController.Instance.distanceCheck
		    && !triggerSpawn) {
			triggerSpawn = true;
			
			GameController.Instance.SpawnBar ();
		}
	}
	
	void OnEnable ()
	{
		triggerSpawn = false;
		
		// OnEnable runs on every SetActive(true), so a reused bar restarts at startPos.
		transform.localPosition = new Vector3 (startPos, transform.localPosition.y, 0);
		
		if (GameController.Instance != null
		    && GameController.Instance.HardLevel >= 4 
		    && obstacles.Length != 0) {
			for (int i = obstacles.Length - 1; i >= 0; i--) {
				obstacles [i].SetActive (true);
			}
		}
	}
}
