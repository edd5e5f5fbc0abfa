/*
 * Shows one of three tutorial step panels. Start shows the first; Update is empty, so panels
 * change only when ChangeStep is called after the flags have been set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    public GameObject stepOne;
    public GameObject stepTwo;
    public GameObject steoThree;

    public bool one;
    public bool two;
    public bool three;


    // Start is called before the first frame update
    void Start()
    {
        stepOne.gameObject.SetActive(true);
        stepTwo.gameObject.SetActive(false);
        steoThree.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The first true flag in order wins, since its block clears the later flags; with no flag set
    /// the panels stay as they are.
    /// </summary>
    public void ChangeStep()
    {
        if (one)
        {
            two = false;
            three = false;

            stepOne.gameObject.SetActive(true);
            stepTwo.gameObject.SetActive(false);
            steoThree.gameObject.SetActive(false);
        }
        if (two)
        {
            one = false;
            three = false;

            stepOne.gameObject.SetActive(false);
            stepTwo.gameObject.SetActive(true);
            steoThree.gameObject.SetActive(false);
        }
        if (three)
        {
            one = false;
            two = false;

            stepOne.gameObject.SetActive(false);
            stepTwo.gameObject.SetActive(false);
            steoThree.gameObject.SetActive(true);

        }
    }
    /// <summary>
    /// Loads the scene name passed in by the caller.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
