/*
 * Handles the end of a level and scene changes. The first instance registers in Start and finds
 * the loading panel's Animator by the LoadPanel tag. FinishLevel marks the level done and binds
 * the Finish input to the return to the menu. The Invoke variants start the panel animation and
 * load the scene after a delay, so the animation can play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public Animator loadPanelAnim;
    public bool isFinish { get; private set; } = false;


    void Start()
    {
        if (instance == null)
        {
            instance = this;
            
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Replaces any Animator set in the Inspector.
        loadPanelAnim = GameObject.FindGameObjectWithTag("LoadPanel").GetComponent<Animator>();

    }

    public void FinishLevel()
    {
        isFinish = true;
        // isFinish also makes PlayerInteract show the exit prompt instead of casting its ray.
        InputManager.instance.control.Main.Finish.performed
            += ctx => InvokeLoadMenu(2.2f);
    }

    public void InvokeLoadMenu(float time)
    {
        AudioManager.instance.SFXPlay("PixelSFX1");
        loadPanelAnim.SetTrigger("OpeningScene");
        Invoke("LoadMenu", time);
    }

    public void LoadMenu()
    {
        // Unlocks and shows the cursor that PlayerLook hid, then loads build index 0.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        SceneManager.LoadScene(0);
    }

    public void InvokeLoadLevel(float time)
    {
        loadPanelAnim.SetTrigger("OpeningScene");
        Invoke("LoadLevel", time);
    }

    public void LoadLevel()
    {
        SceneManager.LoadScene("Level");
    }

    public void OpenLink(string link)
    {
        Application.OpenURL(link);
    }

    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }


    public void Exit()
    {
        Application.Quit();
    }
}
