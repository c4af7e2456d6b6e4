/*
 * Controls the runner: jump and spin input, obstacle and fall detection, and the death sequence.
 * Input methods set flags that Update acts on each frame. Hits come from a downward raycast while
 * airborne and an overlap circle otherwise; falls come from the CheckFall trigger. When a reward
 * video is available, a hit or fall pauses via UIManager.ShowAdsTip and sets isWait until
 * CloseAdsTip calls SetWaitState. Otherwise it sets GameOver, plays a sound and runs a coroutine
 * that ends in UIManager.Ending.
 */
using UnityEngine;
using System.Collections;

public class Player: Singleton<Player> {
	private Rigidbody2D rigid2D;
	private int layerMask;
	private int jumpHash;
	private int spinHash;
	private int dieHash;
	
	private bool jump = false;
	private bool isJumping = false;
	private bool isSpinning = false;
	private bool isRelife = false;
	private bool isWait = false;
	
	private Vector3 oldPosition;
	private RigidbodyConstraints2D rc;
	private bool resetLocal = false;
	private bool isDropOut = false;
	private float noDieTime;

	public float jumpForce = 1;
	public float maxHeight = 1;
	public Transform bodyPoint;
	public Animator anim;
	public GameObject effect;
	public GameObject explosion;
	
	bool test = true;
	
	Player ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		rigid2D = GetComponent<Rigidbody2D> ();
		// Only colliders on the Obstacle layer count as hits for both checks below.
		layerMask = LayerMask.GetMask ("Obstacle");
		
		jumpHash = Animator.StringToHash ("Jump");
		spinHash = Animator.StringToHash ("Spin");
		dieHash = Animator.StringToHash ("Die");
		
		oldPosition = transform.position;
		
		rc = rigid2D.constraints;
	}

	// Update is called once per frame
	void Update ()
	{
		// While the ad prompt is open nothing here runs; SetWaitState clears the flag.
		if (isWait) {
			return;
		}
		
		// Holding jump keeps the velocity pinned upward until the body reaches maxHeight or the
		// button is released.
		if (jump) {
			isJumping = true;
			rigid2D.velocity = Vector2.up * jumpForce;
			if (transform.position.y >= maxHeight) {
				jump = false;
			}
		}
	
		// Revive after a fall: the player is held at its start position with physics off for 0.7 /
		// barSpeend seconds, e.g. about 0.23 s at bar speed 3, then physics resumes.
		if (isRelife && isDropOut) {
			if (noDieTime < (0.7f / BarMove.barSpeend)) {
				transform.position = oldPosition;
				rigid2D.simulated = false;
				noDieTime += Time.deltaTime;
			} else {
				isRelife = false;
				isDropOut = false;
				rigid2D.simulated = true;
			}
			
			return;
		} else if (isDropOut) {
			isDropOut = false;
			
			rigid2D.simulated = false;
			
			GameController.Instance.GameOver = true;
			
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				SoundManager.Instance.fall.Play ();
			}
			
			StartCoroutine ("Die");
		}
		
		if (isJumping && !GameController.Instance.GameOver) {
			// While airborne, an obstacle up to 6 units below the body point also counts as a hit.
			if (Physics2D.Raycast (bodyPoint.position, -Vector2.up, 6.0f, layerMask)) {				
				if (AdsControl.Instance.GetRewardAvailable()) {
					UIManager.Instance.ShowAdsTip();
				
					isWait = true;
				
					return;
				}
				
				// During a revive, contact is ignored until 0.2 s of frame time has accumulated
				// while touching.
				if (isRelife && noDieTime < 0.2f) {
					noDieTime += Time.deltaTime;
					
					return;
				}
				
				isRelife = false;
				noDieTime = 0;
				
				anim.SetTrigger (dieHash);
				
				GameController.Instance.GameOver = true;
				
				if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
					SoundManager.Instance.stab.Play ();
				}
				
				StartCoroutine ("Explosion");
			}
		}
		
		// Whenever not spinning, any obstacle within 0.23 units of the body point is a hit.
		if (!GameController.Instance.GameOver && !isSpinning) {
			if (Physics2D.OverlapCircle (bodyPoint.position, 0.23f, layerMask)) {
				if (AdsControl.Instance.GetRewardAvailable()) {
					UIManager.Instance.ShowAdsTip();
					
					isWait = true;
					
					return;
				}
				
				if (isRelife && noDieTime < 0.2f) {
					noDieTime += Time.deltaTime;
					
					return;
				}
				
				isRelife = false;
				noDieTime = 0;
				
				anim.SetTrigger (dieHash);
				
				GameController.Instance.GameOver = true;
				
				if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
					SoundManager.Instance.stab.Play ();
				}
				
				StartCoroutine ("Explosion");
			}
		}
	}

	void OnCollisionEnter2D (Collision2D col)
	{
		// Landing on a bar ends the jump and shows the ground effect; leaving a bar switches the
		// animator back to jumping.
		if (col.gameObject.tag == "Bar") {
			isJumping = false;
			anim.SetBool (jumpHash, false);
			effect.SetActive (true);
		}
	}
	
	void OnCollisionExit2D (Collision2D col)
	{
		if (col.gameObject.tag == "Bar") {
			anim.SetBool (jumpHash, true);
		}
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.tag == "CheckFall") {			
			if (AdsControl.Instance.GetRewardAvailable()) {
				UIManager.Instance.ShowAdsTip();
				
				// isDropOut defers the fall handling to Update, which runs it once the ad prompt
				// has closed.
				isDropOut = true;
				isWait = true;
				
				return;
			}
			
			GameController.Instance.GameOver = true;
			
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				SoundManager.Instance.fall.Play ();
			}
			
			StartCoroutine ("Die");
		}
		
		if (col.tag == "LastPoint") {
			// Lifts the vertical lock so the player can drop.
			rigid2D.constraints &= ~RigidbodyConstraints2D.FreezePositionY;
		}
	}
	
	public void SetRelifeState ()
	{
		isRelife = true;
	}
	
	public void SetWaitState ()
	{
		isWait = false;
		rigid2D.simulated = true;
	}
	
	public void JumpBtnDown ()
	{
		if (!GameController.Instance.GameOver && !isJumping && !isSpinning) {
			jump = true;
			
			effect.SetActive (false);
			
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				SoundManager.Instance.jump.Play ();
			}
		}
	}

	public void JumpBtnUp ()
	{
		if (!GameController.Instance.GameOver) {
			jump = false;
		}
	}
	
	public void SpinBtnOnClick ()
	{
		if (!GameController.Instance.GameOver && !isJumping && !isSpinning) {
			isSpinning = true;
			anim.SetBool (spinHash, true);
			effect.SetActive (false);
			
			// Freezes position and rotation for the spin, so the player neither falls nor is
			// pushed meanwhile.
			rigid2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
			
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				SoundManager.Instance.roll.Play ();
			}
			
			StartCoroutine ("SpinDone");
		}
	}
	
	IEnumerator SpinDone ()
	{
		// WaitForSeconds uses scaled time, so pauses stretch the spin; spinning ends after 0.5 s,
		// the animation 0.05 s later, and then only vertical movement is unfrozen.
		yield return new WaitForSeconds (0.5f);
		isSpinning = false;
		
		yield return new WaitForSeconds (0.05f);
		anim.SetBool (spinHash, false);
		
		rigid2D.constraints &= ~RigidbodyConstraints2D.FreezePositionY;
	}
	
	IEnumerator Explosion ()
	{
		effect.SetActive (false);
		
		yield return new WaitForSeconds (1.5f);
		
		rigid2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
		
		// Hides the body's parent object, then shows the explosion for 0.55 s before the result
		// screen.
		bodyPoint.parent.gameObject.SetActive (false);
		explosion.SetActive (true);

		yield return new WaitForSeconds (0.55f);
		
		explosion.SetActive (false);
		
		UIManager.Instance.Ending ();
	}
	
	/// <summary>
	/// Fall death: waits 1.5 s, then shows the result screen.
	/// </summary>
	IEnumerator Die ()
	{
		effect.SetActive (false);
		
		yield return new WaitForSeconds (1.5f);
		
		UIManager.Instance.Ending ();
	}
}
