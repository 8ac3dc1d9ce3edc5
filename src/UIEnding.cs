/*
 * Plays the ending. After scaled waits of 2 and 2 seconds, it shows the roll and then starts its
 * animation; the finish button appears 100 scaled seconds later. The button autosaves and loads
 * the Title scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIEnding : MonoBehaviour
{
    [SerializeField]
    GameObject Cong;

    [SerializeField]
    GameObject Roll;

    [SerializeField]
    Animator RollAni;

    [SerializeField]
    GameObject button;
    

    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(startRoll());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator startRoll()
    {
        yield return new WaitForSeconds(gameManager.getWaitTime(2f));

        Roll.SetActive(true);

        yield return new WaitForSeconds(gameManager.getWaitTime(2f));

        RollAni.enabled = true;

        yield return new WaitForSeconds(gameManager.getWaitTime(100f));

        button.SetActive(true);

    }

    public void buttonfinish()
    {
        // The autosave runs before the Title scene is loaded.
        gameManager.saveAuto("DUNGEON");
        SceneManager.LoadScene("Title");
    }

}
