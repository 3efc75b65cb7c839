/*
 * Runs a drag-and-drop tutorial: the player places a series of sprites onto their matching
 * "Main"-prefixed targets, then walks a hero across the level. Start pans the camera and calls
 * showTheNextDragable, which presents the first remaining item in ListOfDragables and points the
 * indicator at its target. Each successful drop in onTouchMoved removes that item and calls
 * showTheNextDragable again with the next dragNo. After index 7 the camera returns to x 0 and the
 * move button appears. startAnimation then lets Update tie the camera to the hero until the hero
 * reaches the end and the next button is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class HurdleTraining1 : MonoBehaviour
{


	public GameObject indicator;
	public GameObject hero;
	/// <summary>
	/// Order matters: showTheNextDragable always presents element 0 and placed items are removed,
	/// so list order is presentation order, and cases 0 to 7 expect eight items.
	/// </summary>
	public List<GameObject> ListOfDragables = new List<GameObject>();

	bool allowToMoveCamera;

	GameObject selectedItem;
	/// <summary>
	/// True while an item is held and not yet placed; it blocks picking another item and tells
	/// onTouchEnded to snap the item back.
	/// </summary>
	bool stop;
	bool isMouseDown;
	Vector3 location;
	/// <summary>
	/// Index passed to showTheNextDragable; it is post-incremented, so the first call gets 0.
	/// </summary>
	int dragNo;

	/// <summary>
	/// Where the held item was when picked up; it is restored if the item is released before
	/// reaching its target.
	/// </summary>
	Vector3 lastPosition;

	void Start ()
	{
		Camera.main.aspect = 1.5f;
		Camera.main.transform.DOMoveX (1.36f, 1f).OnComplete (() => {
			GameObject.Find ("PlaceTheObjectsTothePointedArea (1)").GetComponent<AudioSource> ().Play ();
			showTheNextDragable (dragNo++);
		});
	}

	void Update ()
	{
		// z is zeroed so the bounds checks compare points in the sprites' plane.
		location = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		location.z = 0f;

		if (Input.GetMouseButtonDown (0)) {
			// onTouchDown always returns true, so drag tracking runs for the whole press even when
			// nothing was picked.
			isMouseDown = onTouchDown ();
	
		} else if (Input.GetMouseButtonUp (0)) {
			isMouseDown = false;
			onTouchEnded ();
		} else if (isMouseDown) {
			onTouchMoved ();
		}

		if (allowToMoveCamera) {

			// From x -0.16 the camera is parented to the hero and follows it. Past 27.8 it is
			// detached and stays put. At 34.69 the run ends: buttons swap, Spiral plays and the
			// flag is cleared so this block stops.
			if (hero.transform.position.x >= 27.8f) {
				Camera.main.transform.parent = null;
				if (hero.transform.position.x >= 34.69) {
					GameObject.Find ("Canvas").transform.Find ("moveHeroButton").gameObject.SetActive (false);
					GameObject.Find ("Canvas").transform.Find ("nextButton").gameObject.SetActive (true);
					GameObject.Find ("Spiral").GetComponent<ParticleSystem> ().Play ();
					allowToMoveCamera = false;
					SoundManager.instance.stopLoop (SoundManager.instance.walking);
				}

			} else if (hero.transform.position.x >= -.16f) {
				Camera.main.transform.parent = hero.transform;
			}
		}
	}

	public void goToNextScene ()
	{
		SoundManager.instance.playEffect (SoundManager.instance.buttonClick);
		LoadingScene.SceneNumber = 2;
		SceneManager.LoadScene ("LoadingScene", LoadSceneMode.Single);

	}

	void showTheNextDragable (int i)
	{
		// Indices 0 to 7 each set an item's start position; 4 and 6 first pan the camera to the
		// next area. Any index above 7 ends the placing phase.
		switch (i) {

		case 0:
			ListOfDragables [0].transform.DOMove (new Vector3 (-.48f, -.09f, 0), 1f).OnComplete (() => {

				ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

			});
			break;
		case 1:              
			ListOfDragables [0].transform.DOMove (new Vector3 (-.98f, 0, 0), 1f).OnComplete (() => {

				ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

			});
			break;
		case 2:            
			ListOfDragables [0].transform.DOMove (new Vector3 (-.19f, -.59f, 0), 1f).OnComplete (() => {

				ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

			});
			break;
		case 3:            
			ListOfDragables [0].transform.DOMove (new Vector3 (-1.04f, 1.05f, 0), 1f).OnComplete (() => {

				ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

			});
			break;
		case 4:
			Camera.main.transform.DOMoveX (19.71f, 2f).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (17.11f, 0f, 0), 1f).OnComplete (() => {

					ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

				});
			});
			break;

		case 5:
			ListOfDragables [0].transform.DOMove (new Vector3 (21.51f, 0f, 0), 1f).OnComplete (() => {

				ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

			});
			break;

		case 6:
			Camera.main.transform.DOMoveX (28.37f, 1f).OnComplete (() => {
				ListOfDragables [0].transform.DOMove (new Vector3 (24.87f, 0f, 0), 1f).OnComplete (() => {
		
					ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

				});
			});
			break;

		case 7:             
			ListOfDragables [0].transform.DOMove (new Vector3 (28.84f, 0f, 0), 1f).OnComplete (() => {

				ListOfDragables [0].transform.DOScale (.9f, 1f).SetLoops (-1);

			});
			break;

		default:            
			Camera.main.transform.DOMoveX (0f, 4f).OnComplete (() => {
				GameObject.Find ("Canvas").transform.Find ("moveHeroButton").gameObject.SetActive (true);
				GameObject.Find ("PressthebuttontomovetheSolider (1)").GetComponent<AudioSource> ().Play ();

			});
			break;

		}   

		// The indicator sits 0.2 right of and 1 above the object named "Main" plus the current
		// item's name.
		if(i <= 7){
			indicator.transform.position = new Vector3 (GameObject.Find ("Main" + ListOfDragables [0].name).transform.position.x + .2f, GameObject.Find ("Main" + ListOfDragables [0].name).transform.position.y + 1, GameObject.Find ("Main" + ListOfDragables [0].name).transform.position.z);
		}else{
			indicator.SetActive (false);
		}

	}

	public void startAnimation ()
	{
		SoundManager.instance.PlayLoop (SoundManager.instance.walking);
		hero.GetComponent<Animator> ().enabled = true;
		// Enables the camera-follow checks in Update; stopAnimation clears the flag again.
		allowToMoveCamera = true;

	}

	public void stopAnimation ()
	{
		SoundManager.instance.stopLoop (SoundManager.instance.walking);
		hero.GetComponent<Animator> ().enabled = false;
		allowToMoveCamera = false;
	}

	private bool onTouchDown ()
	{

		if (!stop) {
			// There is no break, so if several items overlap the point, the last one in list order
			// is picked.
			for (int i = 0; i < ListOfDragables.Count; i++) {
				var tempObj = ListOfDragables [i];
				if (tempObj.GetComponent<SpriteRenderer> ().bounds.Contains (location)) {
					selectedItem = tempObj;
					stop = true;
					lastPosition = selectedItem.transform.position;
					SoundManager.instance.playEffect (SoundManager.instance.buttonClick);

				}
			}
		}
		return true;
	}

	private void onTouchMoved ()
	{
		if (selectedItem != null && stop) {
			selectedItem.transform.position = location;

			// Placement is detected during the drag, not on release: the item is consumed as soon
			// as its bounds cover the target's position.
			if (selectedItem.GetComponent<SpriteRenderer> ().bounds.Contains (GameObject.Find ("Main" + selectedItem.name).transform.localPosition)) {
				stop = false;
				GameObject.Find ("Hit").transform.position = selectedItem.transform.position;
				GameObject.Find ("Hit").GetComponent<ParticleSystem> ().Play ();
				SoundManager.instance.playEffect (SoundManager.instance.sparkle);
				ListOfDragables.Remove (selectedItem);
				// Unity defers Destroy to the end of the frame, so selectedItem.name is still
				// readable on the next line.
				Destroy (selectedItem);
				GameObject.Find ("Main" + selectedItem.name).GetComponent<SpriteRenderer> ().color = Color.white;
				selectedItem = null;
				// After the eighth placement dragNo reaches 8 and the default branch runs.
				showTheNextDragable (dragNo++);
			}
		}
	}

	private void onTouchEnded ()
	{
		// Only true when release comes before placement, because a placed item has already cleared
		// selectedItem and stop.
		if ((selectedItem != null) & stop == true) {
			selectedItem.transform.position = lastPosition;
			selectedItem = null;
			stop = false;
		}

	}
}
