/*
 * Starts config loading on the attached AssetsLoadScript and sets the shared popup mask sprite.
 * After a fixed three-second wait it calls GameCenter.Single.ShowStart and loads the Home scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using MellaZo;
public class InitScene : MonoBehaviour
{
    public Sprite Mask;
    public GameObject image;
    void Awake()
    {
        StartCoroutine(ChangeBackground());
        PopupUIbase.maskSprite = Mask;
    }
    IEnumerator ChangeBackground()
    {
        gameObject.GetComponent<AssetsLoadScript>().StartLoadConfig();
        yield return new WaitForSeconds(3);
        GameStart();

    }

    void GameStart()
    {
        GameCenter.Single.ShowStart();
        SceneManager.LoadScene("Home");
    }
}
