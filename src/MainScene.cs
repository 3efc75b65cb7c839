/*
 * Runs the main menu scene. Start fixes the camera aspect, shows a top banner through TeldetixAli,
 * plays the welcome sound and starts a repeating coroutine that sends each prefab in listOfBullets
 * to a fixed point and plays a hit particle effect where it lands. The three button handlers play
 * the click sound through SoundManager.instance, move the "Hit_03" particle object onto the
 * pressed button and play it. One second later they load the loading scene or open a store page.
 * The buttons need a SoundManager whose Awake has already set instance.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class MainScene : MonoBehaviour {

	public GameObject hit;
	public List<GameObject> listOfBullets = new List<GameObject>();

    private void Start()
    {
		Camera.main.aspect = 1.5f;
		TeldetixAli.ShowAddBanner(TeldetixAli.TeldetixAdPostion.top);
		GameObject.Find("WelcometoArmyCommando").GetComponent<AudioSource>().Play();
		StartCoroutine(shootTheFire());
    }

	/// <summary>
	/// Every tween in a round is created at once, and SetDelay(i) staggers them: bullet i starts
	/// 1+i seconds into the round and lands one second later. The coroutine then waits four more
	/// seconds and starts itself again, so a new round begins every five seconds.
	/// </summary>
	IEnumerator shootTheFire(){
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < listOfBullets.Count; i ++) {
			GameObject ammo = GameObject.Instantiate(listOfBullets[i]);
			Vector3 position = getFireLocation(i);
			ammo.transform.DOMove(position, 1f).SetDelay(i).OnStart(()=>{
				// The copy stays invisible until its delayed tween actually starts.
				ammo.GetComponent<SpriteRenderer>().enabled = true;
			}).OnComplete(() =>{
				GameObject hitObject = GameObject.Instantiate(hit);
				hitObject.transform.position = ammo.transform.position;
				hitObject.GetComponent<ParticleSystem>().Play();
				GameObject.Destroy(ammo);
				// The effect object is removed two seconds after the hit.
				GameObject.Destroy(hitObject, 2f);
			});
		}
		yield return new WaitForSeconds(4f);
		StartCoroutine(shootTheFire());
	}

	/// <summary>
	/// Only indices 0 to 4 have targets; any higher index returns Vector3.zero, so extra bullets
	/// fly to the origin.
	/// </summary>
	Vector3 getFireLocation(int i){
		Vector3 position = Vector3.zero;
		switch (i) {
		case 0:
			position = new Vector3(4.71f, -0.7f, 0f);
			break;
		case 1:
			position = new Vector3(3.38f, 0.29f, 0f);
			break;
		case 2:
			position = new Vector3(1.14f, 0.87f, 0f);
			break;
		case 3:
			position = new Vector3(-1.44f, 1.01f, 0f);
			break;
		case 4:
			position = new Vector3(-3.01f, 1.08f, 0f);
			break;
		default:
			break;
		}
		return position;
	}

    public void playButton()
    {
        SoundManager.instance.playSingle(SoundManager.instance.buttonClick);
		GameObject.Find("Hit_03").transform.position = GameObject.Find("Play").transform.position;
		GameObject.Find("Hit_03").GetComponent<ParticleSystem>().Play();
        // The one-second delay leaves time for the particle effect to show before the scene
        // changes.
        Invoke("goToNextScene", 1f);
    }

    void goToNextScene()
    {
        // The value is assigned before the load call.
        LoadingScene.SceneNumber = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
    }
    public void rateButton()
    {
        SoundManager.instance.playSingle(SoundManager.instance.buttonClick);
		GameObject.Find("Hit_03").transform.position = GameObject.Find("rateUS").transform.position;
		GameObject.Find("Hit_03").GetComponent<ParticleSystem>().Play();
        Invoke("goToRateScreen", 1f);
    }

    void goToRateScreen()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.meltetix.army.commando.training.base");
    }
    public void moreFunButton()
    {
        SoundManager.instance.playSingle(SoundManager.instance.buttonClick);
		GameObject.Find("Hit_03").transform.position = GameObject.Find("MoreGames").transform.position;
		GameObject.Find("Hit_03").GetComponent<ParticleSystem>().Play();
        Invoke("goToMoreFunPage", 1f);
    }

    void goToMoreFunPage()
    {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=brisalio");
    }
}
