/*
 * Runs a two-stage drag-and-tap scene using Unity input and DOTween animation. In the first stage,
 * the head of ListOfDragables is tweened into view and pulses. The player drags it onto the scene
 * object named "Main" plus its name, which removes it and calls showTheNextDragable with the next
 * dragNo, panning the camera where a step needs it. Once dragNo reaches 35, firstPartDone switches
 * touches to the two jets, and each hit runs blastEffectMovie. When both jets are inactive,
 * gameEndMovie plays the closing sequence and shows the next button, which leads to goToNextScene.
 * The stop flag is shared by both stages and blocks new picks while a drag or a blast is in
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class FightAndPeace : MonoBehaviour
{
	/// <summary>
	/// Marker placed 0.2 right and 0.5 up of the current target at each step, and hidden once the
	/// first stage ends.
	/// </summary>
	public GameObject indicator;
	/// <summary>
	/// Items still to be placed, in order; element 0 is the one shown and animated, and removing a
	/// placed item shifts the next one to the front.
	/// </summary>
	public List<GameObject> ListOfDragables = new List<GameObject> ();

	public GameObject BallonPS;
	public GameObject jet1;
	public GameObject jet2;
	public GameObject tank;
	public GameObject blastEffect;
	public GameObject hero;

	/// <summary>
	/// Item held by the current drag, or null; set in onTouchDown and cleared on a successful drop
	/// or on release.
	/// </summary>
	GameObject selectedItem; 
	/// <summary>
	/// Busy flag shared by both stages: true while an item is held or a blast sequence runs, and
	/// onTouchDown ignores presses while it is set.
	/// </summary>
	bool stop;
	/// <summary>
	/// True from a press until release; onTouchDown returns true on every path, so even a press on
	/// empty space counts and drags are then polled every frame.
	/// </summary>
	bool isMouseDown;
	/// <summary>
	/// Pointer position in world space with z set to 0, refreshed every frame before the handlers
	/// run.
	/// </summary>
	Vector3 location;
	/// <summary>
	/// Step number passed to showTheNextDragable and incremented after each call; Start passes 0,
	/// each drop passes the next number, and 35 ends the first stage.
	/// </summary>
	int dragNo;

	/// <summary>
	/// Where the held item was picked up, so a release away from its target puts it back.
	/// </summary>
	Vector3 lastPosition;
	/// <summary>
	/// Switches onTouchDown from picking dragables to hitting jets.
	/// </summary>
	bool firstPartDone = false;

	// Use this for initialization
	void Start ()
	{
		// With the aspect fixed at 1.5, the visible world width no longer depends on the device
		// screen, so the hard-coded camera X targets below frame the same area.
		Camera.main.aspect = 1.5f;
		TeldetixAli.HideAddBanner ();
		GameObject.Find ("PlaceTheObjectsTothePointedArea (1)").GetComponent<AudioSource> ().Play ();
		// Shows step 0 and leaves dragNo at 1.
		showTheNextDragable (dragNo++);
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.location = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		// Zeroing z puts the point on the z = 0 plane, so the 3D Bounds.Contains checks in the
		// handlers can match sprites lying on that plane.
		this.location.z = 0.0f;
		// Only one handler runs per frame, and onTouchMoved runs only on frames between a press
		// and its release.
		if (Input.GetMouseButtonDown (0)) {
			this.isMouseDown = this.onTouchDown ();
		} else if (Input.GetMouseButtonUp (0)) {
			this.isMouseDown = false;
			this.onTouchEnded ();
		} else if (this.isMouseDown) {
			this.onTouchMoved ();
		}
	}

	/// <summary>
	/// Nexts the scene.
	/// </summary>
	public void goToNextScene ()
	{
		SoundManager.instance.stopLoop (SoundManager.instance.walking);
		SoundManager.instance.playEffect (SoundManager.instance.buttonClick);
		// The sound manager object is destroyed here, after its loop has been stopped and the
		// click has been started.
		Destroy (SoundManager.instance.gameObject);
		// The number 11 is handed to the loading scene through its static field before that scene
		// is loaded by name.
		LoadingScene.SceneNumber = 11;
		SceneManager.LoadScene ("LoadingScene");
	}

	/// <summary>
	/// Showns the next dragable.
	/// </summary>
	void showTheNextDragable (int i)
	{
		// Each case moves ListOfDragables[0] to a fixed world position over 1 second, then starts
		// an endless scale loop toward 0.9. Cases that pan the camera wait for the 2-second pan
		// before moving the item. For example, step 2 pans to x = 9.38 and then moves the item to
		// (5.87, -1.75), 3 seconds in all. The lambdas read ListOfDragables[0] when they run, not
		// when the case is entered.
		switch (i) {
		case 0:
			ListOfDragables [0].transform.DOMove (new Vector3 (-4.13f, -1.75f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 1:
			ListOfDragables [0].transform.DOMove (new Vector3 (-4.13f, -1.75f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 2:
			Camera.main.transform.DOMoveX (9.38f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (5.87f, -1.75f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 3:
			ListOfDragables [0].transform.DOMove (new Vector3 (5.87f, -1.75f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 4:
			Camera.main.transform.DOMoveX (0f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (-3.80f, -1.38f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;	
		case 5:
			Camera.main.transform.DOMoveX (4.13f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (1.68f, -1.38f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 6:
			Camera.main.transform.DOMoveX (9.20f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (6.76f, 1.84f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 7:
			Camera.main.transform.DOMoveX (0f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (-2.72f, -2.92f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 8:
			ListOfDragables [0].transform.DOMove (new Vector3 (-2.72f, -2.92f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;	
		case 9:
			Camera.main.transform.DOMoveX (9.20f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (6.81f, -2.92f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 10:
			ListOfDragables [0].transform.DOMove (new Vector3 (6.81f, -2.92f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 11:
			Camera.main.transform.DOMoveX (0f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (-3.91f, 0.18f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 12:
			ListOfDragables [0].transform.DOMove (new Vector3 (-3.91f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 13:
			ListOfDragables [0].transform.DOMove (new Vector3 (-3.91f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;	
		case 14:
			ListOfDragables [0].transform.DOMove (new Vector3 (-3.91f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 15:
			ListOfDragables [0].transform.DOMove (new Vector3 (-3.91f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 16:
			ListOfDragables [0].transform.DOMove (new Vector3 (-3.91f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 17:
			Camera.main.transform.DOMoveX (3.74f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (0.22f, 0.18f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 18:
			ListOfDragables [0].transform.DOMove (new Vector3 (0.22f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 19:
			ListOfDragables [0].transform.DOMove (new Vector3 (0.22f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;	
		case 20:
			ListOfDragables [0].transform.DOMove (new Vector3 (0.22f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 21:
			ListOfDragables [0].transform.DOMove (new Vector3 (0.22f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 22:
			ListOfDragables [0].transform.DOMove (new Vector3 (0.22f, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 23:
			Camera.main.transform.DOMoveX (9.38f, 2).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
					ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
				});
			});
			break;
		case 24:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 25:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 26:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 27:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 28:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 29:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 30:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 31:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 32:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 33:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		case 34:
			ListOfDragables [0].transform.DOMove (new Vector3 (6, 0.18f, 0f), 1).OnComplete (() => {
				ListOfDragables[0].transform.DOScale (0.9f, 1f).SetLoops (-1);
			});
			break;
		}
		// For steps below 35 the list must still hold an item, since its name picks the "Main"
		// target that the indicator hovers over.
		if (i < 35) {
			indicator.transform.position = new Vector3 (GameObject.Find ("Main" + ListOfDragables [0].name).transform.position.x + 0.2f, GameObject.Find ("Main" + ListOfDragables [0].name).transform.position.y + 0.5f, GameObject.Find ("Main" + ListOfDragables [0].name).transform.position.z);
		} else {
			// From step 35 on, touches go to the jets instead of the dragables.
			indicator.SetActive (false);
			firstPartDone = true;
			GameObject.Find ("TouchTheAiroPlanestodestorythem (1)").GetComponent<AudioSource> ().Play ();

			// The camera returns to x = 0 first; the tank then drives to x = -2.94 over 2 seconds,
			// and only after that are its six tyre animators stopped.
			Camera.main.transform.DOMoveX (0f, 2).OnComplete (() => {
				tank.transform.DOMoveX (-2.94f, 2).OnComplete (() => {
					tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (0)").gameObject.GetComponent<Animator> ().enabled = false;
					tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (1)").gameObject.GetComponent<Animator> ().enabled = false;
					tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (2)").gameObject.GetComponent<Animator> ().enabled = false;
					tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (3)").gameObject.GetComponent<Animator> ().enabled = false;
					tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (4)").gameObject.GetComponent<Animator> ().enabled = false;
					tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (5)").gameObject.GetComponent<Animator> ().enabled = false;
				});
				GameObject.Find ("BusEngine").GetComponent<AudioSource> ().Play ();
				// Enabling cloudMove on both jets starts them moving at the end of the camera pan.
				jet1.GetComponent<cloudMove> ().enabled = true;
				jet2.GetComponent<cloudMove> ().enabled = true;
			});
		}
	}

	/// <summary>
	/// Raises the touch down event.
	/// </summary>
	bool onTouchDown ()
	{
		// While an item is held or a blast is running, new presses are ignored.
		if (!stop) {
			if (!firstPartDone) {
				// The loop does not break, so when sprites overlap the last matching item in the
				// list is the one selected.
				for (int i = 0; i < ListOfDragables.Count; i++) {
					GameObject item = ListOfDragables [i];
					if (item.GetComponent<SpriteRenderer> ().bounds.Contains (this.location)) {
						this.selectedItem = item;
						this.stop = true;
						// Recorded so that onTouchEnded can return the item here if it is not
						// dropped on its target.
						lastPosition = selectedItem.transform.position;
						SoundManager.instance.GetComponent<AudioSource> ().PlayOneShot (SoundManager.instance.buttonClick);
					}
				}
			} else {
				// Jet 1 is tested first and returns at once, so a press over both jets hits only
				// jet 1.
				if (jet1.activeSelf) {
					if (jet1.GetComponent<SpriteRenderer> ().bounds.Contains (this.location)) {
						stop = true;
						SoundManager.instance.playEffect (SoundManager.instance.Blast);
						Debug.Log ("Jet 1 clicked");
						jet1.GetComponent<cloudMove> ().enabled = false;
						StartCoroutine (blastEffectMovie (jet1));
						return true;
					}
				}

				if (jet2.activeSelf) {
					if (jet2.GetComponent<SpriteRenderer> ().bounds.Contains (this.location)) {
						stop = true;
						SoundManager.instance.playEffect (SoundManager.instance.Blast);
						Debug.Log ("Jet 2 clicked");
						jet2.GetComponent<cloudMove> ().enabled = false;
						StartCoroutine (blastEffectMovie (jet2));
					}
				}
			}
		}
		// True even when nothing was hit, which keeps isMouseDown set until release.
		return true;
	}

	/// <summary>
	/// Raises the touch moved event.
	/// </summary>
	void onTouchMoved ()
	{
		// The item follows the pointer, and the drop is decided during the move: no release is
		// needed once the sprite's box covers the target.
		if (this.selectedItem != null && stop) {
			this.selectedItem.transform.position = this.location;
			// The test uses the target's localPosition, which equals its world position only when
			// the target has no parent offset.
			if (this.selectedItem.GetComponent<SpriteRenderer> ().bounds.Contains (GameObject.Find ("Main" + this.selectedItem.name).transform.localPosition)) {
				this.stop = false;
				GameObject.Find ("Hit").transform.position = selectedItem.transform.position;
				GameObject.Find ("Hit").GetComponent<ParticleSystem> ().Play ();
				SoundManager.instance.playEffect (SoundManager.instance.sparkle);
				// Removing the item brings the next dragable to index 0 for showTheNextDragable.
				ListOfDragables.Remove (selectedItem);
				Destroy (selectedItem);
				// Unity's Destroy takes effect after the current update, so selectedItem.name is
				// still readable here to find and whiten the target.
				GameObject.Find ("Main" + this.selectedItem.name).GetComponent<SpriteRenderer> ().color = Color.white;
				selectedItem = null;
				// Because selectedItem is already null, the coming release will not snap anything
				// back.
				showTheNextDragable (dragNo++);
			}
		}
	}

	/// <summary>
	/// Raises the touch ended event.
	/// </summary>
	void onTouchEnded ()
	{
		// The single & evaluates both operands, but the result matches &&.
		if (selectedItem != null & stop) {
			selectedItem.transform.position = lastPosition;
			this.selectedItem = null;
			stop = false;
		}
	}

	/// <summary>
	/// Five 0.2-second waits make the blast last about 1 second, during which stop stays true and
	/// further jet taps are ignored.
	/// </summary>
	IEnumerator blastEffectMovie (GameObject jet)
	{
		yield return new WaitForSeconds (0.2f);
		// Moved onto the jet only after the first wait, while the jet's cloudMove is already
		// disabled, so the effect lands where the jet stopped.
		blastEffect.transform.position = jet.transform.position;
		yield return new WaitForSeconds (0.2f);
		blastEffect.transform.Find ("blast").gameObject.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		blastEffect.transform.Find ("blast-smoke").gameObject.SetActive (true);
		blastEffect.transform.Find ("blast").gameObject.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		blastEffect.transform.Find ("blast1").gameObject.SetActive (true);
		blastEffect.transform.Find ("blast-smoke").gameObject.SetActive (false);
		// Deactivating the jet excludes it from later taps and from the end check below.
		jet.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		blastEffect.transform.Find ("blast1").gameObject.SetActive (false);
		// Input is released only after the last frame of the effect.
		stop = false;
		// Since stop blocks a second blast while one runs, this check sees the final jet only
		// after its own sequence has finished.
		if (!jet1.activeSelf && !jet2.activeSelf) {
			GameObject.Find ("BusEngine").GetComponent<AudioSource> ().Stop ();
			Debug.Log ("Game Ended");
			StartCoroutine (gameEndMovie ());
		}
	}

	IEnumerator gameEndMovie ()
	{
		// A 359-degree target with FastBeyond360 gives each tyre almost one full turn over 2
		// seconds, the same time as the tank's drive off to x = -8.61.
		tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (0)").gameObject.transform.DORotate (new Vector3 (0f, 0f, 359f), 2f, RotateMode.FastBeyond360);
		tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (1)").gameObject.transform.DORotate (new Vector3 (0f, 0f, 359f), 2f, RotateMode.FastBeyond360);
		tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (2)").gameObject.transform.DORotate (new Vector3 (0f, 0f, 359f), 2f, RotateMode.FastBeyond360);
		tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (3)").gameObject.transform.DORotate (new Vector3 (0f, 0f, 359f), 2f, RotateMode.FastBeyond360);
		tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (4)").gameObject.transform.DORotate (new Vector3 (0f, 0f, 359f), 2f, RotateMode.FastBeyond360);
		tank.transform.Find ("tyres").gameObject.transform.Find ("tyre1 (5)").gameObject.transform.DORotate (new Vector3 (0f, 0f, 359f), 2f, RotateMode.FastBeyond360);

		tank.transform.DOMoveX (-8.61f, 2);
		SoundManager.instance.PlayLoop (SoundManager.instance.walking);

		// Four hero copies are spawned at the template's position, 1 second apart, each with its
		// Animator enabled; the template itself is left unchanged.
		GameObject hero1 = Instantiate (hero);
		hero1.transform.position = hero.transform.position;
		hero1.GetComponent<Animator> ().enabled = true;
		yield return new WaitForSeconds (1f);

		GameObject hero2 = Instantiate (hero);
		hero2.transform.position = hero.transform.position;
		hero2.GetComponent<Animator> ().enabled = true;
		yield return new WaitForSeconds (1f);

		GameObject hero3 = Instantiate (hero);
		hero3.transform.position = hero.transform.position;
		hero3.GetComponent<Animator> ().enabled = true;
		yield return new WaitForSeconds (1f);

		GameObject hero4 = Instantiate (hero);
		hero4.transform.position = hero.transform.position;
		hero4.GetComponent<Animator> ().enabled = true;

		// The next button appears about 9 seconds after gameEndMovie starts: three 1-second waits
		// plus this 6-second wait.
		yield return new WaitForSeconds (6f);
		SoundManager.instance.stopLoop (SoundManager.instance.walking);
		GameObject.Find ("kids cheering").GetComponent<AudioSource> ().Play ();
		BallonPS.SetActive (true);
		GameObject.Find ("Canvas").transform.Find ("nextButton").gameObject.SetActive (true);
	}
}
