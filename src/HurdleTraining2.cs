/*
 * Runs a drag-and-drop placement exercise followed by a walk-out. Start plays a voice prompt and
 * calls showTheNextDragable with step 0, which slides the front dragable into view, pulses it and
 * puts the indicator above its target. Update turns mouse input into onTouchDown, onTouchMoved and
 * onTouchEnded. When a held item's bounds reach its matching "Main"-prefixed target, the item is
 * removed and destroyed, the target is tinted white and the next step is shown. After the last
 * step the tyres and movement controls appear, and startAnimation and stopAnimation drive a walk
 * that Update watches until the hero passes x 16.5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HurdleTraining2 : MonoBehaviour
{
    /// <summary>
    /// Items still to place. Whichever sits at index 0 is the one staged by showTheNextDragable,
    /// and placed items are removed so the next one moves up to index 0.
    /// </summary>
    public List<GameObject> ListOfDragables = new List<GameObject>();
    /// <summary>
    /// Kept hidden until the placement steps are done, then all activated together once the camera
    /// pans back.
    /// </summary>
    public List<GameObject> ListOfTyres = new List<GameObject>();
    public GameObject indicator;
    public GameObject Hero;
    /// <summary>
    /// Item currently being dragged, or null when nothing is held.
    /// </summary>
    private GameObject selectedItem;
    /// <summary>
    /// True from the moment an item is picked up until it is placed or dropped; while true,
    /// onTouchDown picks nothing new.
    /// </summary>
    private bool stop;
    private bool isMouseDown;
    /// <summary>
    /// Mouse position in world space with z forced to 0, refreshed every frame before input is
    /// handled.
    /// </summary>
    private Vector3 location;
    /// <summary>
    /// Next step number to pass to showTheNextDragable; it is post-incremented, so Start sends 0
    /// and leaves it at 1.
    /// </summary>
    private int dragNo;
    /// <summary>
    /// Where the held item was when picked up, so a drop without placement can put it back.
    /// </summary>
    private Vector3 lastPosition;

    void Start()
    {
        Camera.main.aspect = 1.5f;
        TeldetixAli.HideAddBanner();

        GameObject.Find("PlaceTheObjectsTothePointedArea (1)").GetComponent<AudioSource>().Play();

        showTheNextDragable(dragNo++);
    }

    void Update()
    {
        location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;

        // Press, release and hold are exclusive per frame: a press starts a pick, a release drops
        // the held item, and only the frames between them drag it.
        if (Input.GetMouseButtonDown(0))
        {
            // onTouchDown returns true on every press, even one that hits no item; onTouchMoved
            // then does nothing because selectedItem is null.
            isMouseDown = onTouchDown();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
            onTouchEnded();
        }
        else if (isMouseDown)
        {
            onTouchMoved();
        }

        // Update only watches the hero's x here and does not move the hero. Between x 0 and 10.3
        // the camera is parented to the hero so it follows; from 10.3 it is detached; past 16.5
        // the finish UI, particles and walking-sound stop fire.
        if (moveHeroForward)
        {
            if (Hero.transform.position.x > 0)
            {
                Camera.main.transform.parent = Hero.transform;
                if (Hero.transform.position.x >= 10.3)
                {
                    Camera.main.transform.parent = null;
                    if (Hero.transform.position.x > 16.5)
                    {
                        GameObject.Find("Canvas").transform.Find("nextButton").gameObject.SetActive(true);
                        GameObject.Find("Canvas").transform.Find("heroMovement").gameObject.SetActive(false);
                        GameObject.Find("Spiral").GetComponent<ParticleSystem>().Play();
                        SoundManager.instance.stopLoop(SoundManager.instance.walking);

                        // Clearing the flag stops this block from running again on later frames.
                        moveHeroForward = false;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Plays the click, stores 3 in LoadingScene.SceneNumber, then loads the scene named
    /// LoadingScene; the value is set before the load call.
    /// </summary>
    public void goToNextScene()
    {
        SoundManager.instance.playEffect(SoundManager.instance.buttonClick);
        LoadingScene.SceneNumber = 3;
        SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Stages placement step i. Each case moves ListOfDragables[0] to a position fixed for that
    /// step over one second, then starts an endless scale pulse toward 0.9. Because placed items
    /// are removed, index 0 is the next unplaced item, so the list must hold an item for each step
    /// from 0 to 35, in order.
    /// </summary>
    private void showTheNextDragable(int i)
    {
        switch (i)
        {
            case 0:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.8f, -1.33f, 0), 1).OnComplete(() =>
                    {
                        ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                    });
                break;
            case 1:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.8f, -1.33f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 2:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.8f, -1.56f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 3:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.8f, -1.56f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 4:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.8f, -1.38f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 5:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.8f, -1.38f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 6:
                ListOfDragables[0].transform.DOMove(new Vector3(-1f, 1.41f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 7:
                ListOfDragables[0].transform.DOMove(new Vector3(-1f, 1.84f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 8:
                ListOfDragables[0].transform.DOMove(new Vector3(-6.35f, -1.68f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 9:
                ListOfDragables[0].transform.DOMove(new Vector3(-6.31f, -1.65f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 10:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 11:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 12:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 13:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 14:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 15:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 16:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 17:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 18:
                ListOfDragables[0].transform.DOMove(new Vector3(-3.91f, -1.01f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 19:
                // Step 19 first pans the camera to x 11.06 over two seconds, and only then brings
                // the item in at x 7.62, so the later steps are staged in the right-hand part of
                // the scene.
                Camera.main.transform.DOMoveX(11.06f, 2).OnComplete(() =>
                    {
                        ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 0f, 0), 1).OnComplete(() =>
                        {
                            ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                        });
                    });
                break;
            case 20:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 0f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 21:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 22:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 23:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 24:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 25:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 26:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 27:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 28:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 29:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 30:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 31:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;

            case 32:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 33:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 34:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
            case 35:
                ListOfDragables[0].transform.DOMove(new Vector3(7.62f, 1.79f, 0), 1).OnComplete(() =>
                {
                    ListOfDragables[0].transform.DOScale(0.9f, 1).SetLoops(-1);
                });
                break;
        }
        // Steps 0 to 35 put the indicator 0.2 to the right of and 1 above the target named "Main"
        // plus the front item's name; a target at (2, -1, 0) gives (2.2, 0, 0). Step 36 has no
        // case in the switch, so nothing is read from the emptied list.
        if (i < 36)
        {
            indicator.transform.position = new Vector3(GameObject.Find("Main" + ListOfDragables[0].name).transform.position.x + 0.2f, GameObject.Find("Main" + ListOfDragables[0].name).transform.position.y + 1, GameObject.Find("Main" + ListOfDragables[0].name).transform.position.z);
        }
        else
        {
            // After the last placement the indicator is hidden and the camera pans back to x 0.26.
            // Only when that pan completes are the tyres shown, the movement controls enabled and
            // the prompt played.
            indicator.SetActive(false);
            Camera.main.transform.DOMoveX(0.26f, 2).OnComplete(() =>
            {
                foreach (GameObject go in ListOfTyres)
                {
                    go.SetActive(true);
                }
                GameObject.Find("Canvas").transform.Find("heroMovement").gameObject.SetActive(true);

                GameObject.Find("PressthebuttontomovetheSolider (1)").GetComponent<AudioSource>().Play();

            });
        }
    }
    /// <summary>
    /// Switches the walking loop, the Animator and the flag that Update watches on together;
    /// stopAnimation reverses all three, so the walk can be paused and resumed.
    /// </summary>
    public void startAnimation()
    {
        SoundManager.instance.PlayLoop(SoundManager.instance.walking);
        Hero.GetComponent<Animator>().enabled = true;
        moveHeroForward = true;
    }

    public void stopAnimation()
    {
        SoundManager.instance.stopLoop(SoundManager.instance.walking);
        moveHeroForward = false;
        Hero.GetComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// Read by Update for the camera-follow and finish checks; set and cleared by startAnimation,
    /// stopAnimation and Update's finish branch.
    /// </summary>
    private bool moveHeroForward;

    /// <summary>
    /// Picks the item under the pointer. The loop does not break, so if several sprites overlap the
    /// pointer the last one in the list wins, and its position is what lastPosition keeps.
    /// </summary>
    private bool onTouchDown()
    {
        if (!stop)
        {
            for (int i = 0; i < ListOfDragables.Count; i++)
            {
                GameObject go = ListOfDragables[i];
                if (go.GetComponent<SpriteRenderer>().bounds.Contains(location))
                {
                    selectedItem = go;
                    stop = true;
                    lastPosition = selectedItem.transform.position;
                    SoundManager.instance.playEffect(SoundManager.instance.buttonClick);
                }
            }
        }
        return true;
    }

    private void onTouchMoved()
    {
        // Only drags while an item was actually picked up by onTouchDown.
        if (selectedItem != null && stop)
        {
            // The item follows the pointer exactly, with no offset from where it was grabbed.
            selectedItem.transform.position = location;
            // Placement happens as soon as the item's sprite bounds contain the target's
            // localPosition during the drag, without waiting for release.
            if (selectedItem.GetComponent<SpriteRenderer>().bounds.Contains(GameObject.Find("Main" + selectedItem.name).transform.localPosition))
            {
                // Clearing stop here means the following release finds selectedItem null, so
                // onTouchEnded does nothing.
                stop = false;
                GameObject.Find("Hit").transform.position = selectedItem.transform.position;
                GameObject.Find("Hit").GetComponent<ParticleSystem>().Play();
                SoundManager.instance.playEffect(SoundManager.instance.sparkle);
                // Removing the item before staging the next step shifts the following item to
                // index 0 for showTheNextDragable.
                ListOfDragables.Remove(selectedItem);
                Destroy(selectedItem);
                // Destroy takes effect at the end of the frame, so selectedItem.name is still
                // readable when looking up the target to set its colour to white.
                GameObject.Find("Main" + selectedItem.name).GetComponent<SpriteRenderer>().color = Color.white;
                selectedItem = null;
                showTheNextDragable(dragNo++);
            }
        }
    }

    /// <summary>
    /// A release without placement puts the held item back where it was picked up and frees the
    /// selection.
    /// </summary>
    private void onTouchEnded()
    {
        if (selectedItem != null && stop)
        {
            selectedItem.transform.position = lastPosition;
            selectedItem = null;
            stop = false;
        }
    }

}
