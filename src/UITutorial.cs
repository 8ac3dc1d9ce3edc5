using UnityEngine;

using UnityEngine.UI;

public class UITutorial : MonoBehaviour
{
    private GameObject helpobj;
    [SerializeField] private Text text;
    // Use this for initialization
    public UITutorial()
    {
    }

    /// <summary>
    /// Hides helpobj while the tutorial shows, and the first click or tap restores it and removes
    /// the overlay.
    /// </summary>
    public void init(string text, GameObject helpobj)
    {
        this.text.text = text;
        helpobj.SetActive(false);
        this.helpobj = helpobj;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            helpobj.SetActive(true);
            Destroy(gameObject);
        }

    }
}
