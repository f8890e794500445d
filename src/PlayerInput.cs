/*
 * Turns mouse input into game actions each frame. A ray from the cursor records the rigidbody
 * object under it and the world hit point. A press and release over the same object count as a
 * click, which calls ClickedOn and can make an IWaver active. While an item is being placed, a
 * marker follows the cursor, and a left release on a Floor object instantiates it. With an active
 * waver, back-and-forth horizontal strokes are counted until the waver's WaveEffect fires at their
 * average hit point.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
	/// <summary>
	/// Stores what object is under the mouse right now
	/// </summary>
	public GameObject objectUnderCursor;
	/// <summary>
	/// Stores what object was under the mouse when you pressed the mouse button
	/// </summary>
	public GameObject objectInFocus;
	/// <summary>
	/// The last point the cursor ray hit; it is kept from earlier frames when the ray hits nothing.
	/// </summary>
	private Vector3 currentWorldHit;

	public IWaver activeWaver;
	public List<Vector3> lastMousePositions;
	private int waveMotionCount;
	private List<Vector3> waveMotionHitPositions;
	private float waveMotionTimer;
	private float waveMotionMaxTime = 0.28f;
	private float waveCooldown = 0.4f;
	private float waveCooldownTimer;
	/// <summary>
	/// The sign of the last counted stroke; starting at -1 makes the very first stroke a rightward
	/// one.
	/// </summary>
	private float waveLastDirection = -1;
	private float waveLastX = -99999;
	/// <summary>
	/// After the first stroke, a reversal must also carry the cursor this many pixels past
	/// waveLastX.
	/// </summary>
	private float waveDistance = 20;

	public static PlayerInput instance;
	public Camera playerCamera;
	public Transform trapParent;
	public UI ui;
	public GameObject placingItem;
	public int goldInHand;
	public bool justClickedUiButton;
	public GameObject buyPlacementThingy;
	public Sprite[] buyPlacementSprites;
	protected AudioSource audio;
	public AudioClip buildThing;


	void Start()
	{
		init();
		instance = this;
	}

	void init()
	{
		lastMousePositions = new List<Vector3>();
		waveMotionHitPositions = new List<Vector3>();
		audio = GetComponent<AudioSource>();
	}

	void Update()
	{
		Ray cameraRay = playerCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
		if (Physics.Raycast(cameraRay, out hitInfo))
		{
			if(hitInfo.rigidbody != null)
			{
				objectUnderCursor = hitInfo.rigidbody.gameObject;
			}
			else
			{
				// Only objects with a rigidbody count; a hit on any other collider clears
				// objectUnderCursor but still updates the hit point.
				objectUnderCursor = null;
			}
			currentWorldHit = hitInfo.point;
			Debug.DrawLine(hitInfo.point, hitInfo.point + hitInfo.normal, Color.red);
		}

		if(Input.GetMouseButtonDown(0))
		{
			objectInFocus = null;
			if (Physics.Raycast(cameraRay, out hitInfo))
			{
				if (hitInfo.rigidbody != null)
				{
					objectInFocus = hitInfo.rigidbody.gameObject;
				}
			}
		}

		if (Input.GetMouseButtonDown(1))
		{
			// A right press drops the active waver; a click on a waver with either button sets it
			// again.
			activeWaver = null;
		}

		if (Input.GetMouseButtonUp(0))
		{
			MouseLiftedOff(0);
		}
		if (Input.GetMouseButtonUp(1))
		{
			MouseLiftedOff(1);
		}

		// Strokes are tracked only with an active waver and no cooldown; otherwise any partial
		// gesture is discarded each frame.
		if(activeWaver != null && waveCooldownTimer <= 0)
		{
			Waving();
		}
		else
		{
			waveMotionTimer = 0;
			waveMotionCount = 0;
			waveMotionHitPositions.Clear();
		}
		if(waveCooldownTimer > 0)
		{
			waveCooldownTimer -= Time.deltaTime;
		}

		if(placingItem != null)
		{
			buyPlacementThingy.transform.position = currentWorldHit;
			buyPlacementThingy.SetActive(true);
			if (objectUnderCursor != null)
			{
				// Sprite 0 shows over a rigidbody object and sprite 1 shows elsewhere.
				buyPlacementThingy.GetComponentInChildren<SpriteRenderer>().sprite = buyPlacementSprites[0];
			}
			else
			{
				buyPlacementThingy.GetComponentInChildren<SpriteRenderer>().sprite = buyPlacementSprites[1];
			}
		}
		else
		{
			buyPlacementThingy.SetActive(false);
		}
	}

	private void MouseLiftedOff(int button)
	{
		// A click needs the release over the same object as the press, and is ignored while
		// placing an item or holding gold.
		if (objectInFocus == objectUnderCursor && objectInFocus != null && placingItem == null && goldInHand <= 0)
		{
			IClickableObject clicky = objectInFocus.GetComponent<IClickableObject>();
			if (clicky != null)
			{
				clicky.ClickedOn(button);
			}
			IWaver waver = objectInFocus.GetComponent<IWaver>();
			if (waver != null)
			{
				activeWaver = waver;
			}
		}
		// While justClickedUiButton is true, a release neither places nor cancels; only a left
		// release clears the flag.
		if (!justClickedUiButton)
		{
			if (placingItem != null && button == 0 && objectUnderCursor != null && objectUnderCursor.tag == "Floor")
			{
				// The trap uses the hit's x and z at a fixed height of 0.1, ignoring the hit's y.
				Vector3 snappedPosition = new Vector3(currentWorldHit.x, 0.1f, currentWorldHit.z);
				GameObject trapSpawned = (GameObject)Instantiate(placingItem, snappedPosition, Quaternion.identity, trapParent);
				PlaceableTrap t = trapSpawned.GetComponent<PlaceableTrap>();
				print("trap spawned at: " + snappedPosition);
				if (t != null)
				{
					audio.clip = buildThing;
					audio.Play();
					if (goldInHand > 0)
					{
						t.trapLure.lureStrength = goldInHand;
						print("placed gold bag with " + goldInHand + " gold");
					}
				}
				ui.CancelBuying(false);
			}
			// A right release while placing cancels the purchase, passing true instead of the
			// false used after a placement.
			if (placingItem != null && button == 1)
			{
				ui.CancelBuying(true);
			}
		}
		if(button == 0)
		{
			justClickedUiButton = false;
		}
	}

	private void Waving()
	{
		float mouseMoveX = Input.GetAxis("Mouse X");
		// waveMotionTimer is the window for the next stroke; if it runs out with strokes counted,
		// the gesture resets.
		if(waveMotionTimer > 0)
		{
			waveMotionTimer -= Time.deltaTime;
		}
		else if(waveMotionCount > 0)
		{
			waveMotionCount = 0;
			waveMotionHitPositions.Clear();
		}
		if(waveMotionCount > 0)
		{
			if ((mouseMoveX > 0 && waveLastDirection < 0 && Input.mousePosition.x > (waveLastX + waveDistance)) ||
				(mouseMoveX < 0 && waveLastDirection > 0 && Input.mousePosition.x < (waveLastX - waveDistance)))
			{
				waveLastDirection = mouseMoveX;
				waveLastX = Input.mousePosition.x;
				waveMotionTimer = waveMotionMaxTime;
				// Each accepted stroke adds 1, plus 1 more when the ray hits something, so a
				// stroke over scene geometry counts 2.
				waveMotionCount++;
				Ray cameraRay = playerCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(cameraRay, out hitInfo))
				{
					waveMotionCount++;
					waveMotionHitPositions.Add(hitInfo.point);
					waveMotionTimer = waveMotionMaxTime;
					Debug.DrawLine(hitInfo.point, hitInfo.point + (Vector3.up * 3), Color.yellow, 2);
				}
			}
		}
		else if((mouseMoveX > 0 && waveLastDirection < 0) || (mouseMoveX < 0 && waveLastDirection > 0))
		{
			waveLastDirection = mouseMoveX;
			waveLastX = Input.mousePosition.x;
			waveMotionTimer = waveMotionMaxTime;
			waveMotionCount++;
			Ray cameraRay = playerCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(cameraRay, out hitInfo))
			{
				waveMotionCount++;
				waveMotionHitPositions.Add(hitInfo.point);
				waveMotionTimer = waveMotionMaxTime;
				Debug.DrawLine(hitInfo.point, hitInfo.point + (Vector3.up * 3), Color.yellow, 1);
			}
		}
		if(waveMotionCount > 0)
		{
			// Passes the mouse X delta times 50 to the UI while a gesture is in progress.
			ui.WaveCursor(mouseMoveX * 50);
		}
		// With every stroke hitting geometry, the count goes 2, 4, 6, so the third stroke fires
		// with three hit points; the first point is dropped and the other two are averaged as the
		// target.
		if(waveMotionCount >= 5 && waveMotionHitPositions.Count > 1)
		{
			waveMotionHitPositions.RemoveAt(0);
			activeWaver.WaveEffect(Utils.AverageVector3(waveMotionHitPositions.ToArray()));
			Debug.DrawLine(Utils.AverageVector3(waveMotionHitPositions.ToArray()), Utils.AverageVector3(waveMotionHitPositions.ToArray()) + (Vector3.up * 5), Color.blue, 5);
			waveMotionTimer = 0;
			waveMotionCount = 0;
			// After a wave, tracking is blocked for waveCooldown seconds, 0.4 by default.
			waveCooldownTimer = waveCooldown;
			waveMotionHitPositions.Clear();
			print("waved!");
		}
	}



}
