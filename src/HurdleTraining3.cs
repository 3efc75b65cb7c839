/*
 * Runs a walk-only scene. Start shows a bottom banner ad, and startAnimation and stopAnimation
 * switch the walking sound, the hero's Animator and a movement flag together. While the flag is
 * set, Update attaches the camera to the hero once its x is between 0 and 1. When x reaches 9,
 * Update detaches the camera, shows the next button, hides the movement controls and plays the
 * finish effects. goToNextScene stores 4 in LoadingScene.SceneNumber and loads LoadingScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class HurdleTraining3 : MonoBehaviour
{
    public GameObject Hero;

    void Start()
    {
        Camera.main.aspect = 1.5f;
        TeldetixAli.ShowAddBanner(TeldetixAli.TeldetixAdPostion.Bottom);
    }
    private bool moveHeroForward;

    void Update()
    {
        if (moveHeroForward)
        {
            // Between x 1 and 9 neither branch runs, so the camera stays parented from the first
            // check and keeps following.
            if (Hero.transform.position.x >= 0 && Hero.transform.position.x <= 1)
            {
                Camera.main.transform.parent = Hero.transform;
            }
            else if (Hero.transform.position.x >= 9)
            {
                Camera.main.transform.parent = null;
                GameObject.Find("Canvas").transform.Find("nextButton").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("heroMovement").gameObject.SetActive(false);

                // Clearing the flag makes the finish branch run only once.
                moveHeroForward = false;
                GameObject.Find("Spiral").GetComponent<ParticleSystem>().Play();
                SoundManager.instance.playEffect(SoundManager.instance.sparkle);
                SoundManager.instance.stopLoop(SoundManager.instance.walking);
            }
        }
    }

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

    public void goToNextScene()
    {
        SoundManager.instance.playEffect(SoundManager.instance.buttonClick);
        LoadingScene.SceneNumber = 4;
        SceneManager.LoadScene("LoadingScene");
    }
}
