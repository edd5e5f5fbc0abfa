/*
 * Shows one of four tutorial step panels at a time. Update calls ChangeStep every frame, which
 * activates the panel of the set flag and hides the rest, so the button handlers only move the
 * flag forward; ButtonThree leads to the fourth and last step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    public GameObject stepOne;
    public GameObject stepTwo;
    public GameObject stepThree;
    public GameObject stepFour;

    public bool one;
    public bool two;
    public bool three;
    public bool four;

    // Start is called before the first frame update
    void Start()
    {
        one = true;
    }

    // Update is called once per frame
    void Update()
    {
        ChangeStep();
    }

    public void ChangeStep()
    {
        // Flags are checked in order and each true block clears the later flags, so if several are
        // set the first one wins.
        if (one)
        {
            two = false;
            three = false;
            four = false;

            stepOne.SetActive(true);
            stepTwo.SetActive(false);
            stepThree.SetActive(false);
            stepFour.SetActive(false);
        }
        if (two)
        {
            one = false;
            three = false;
            four = false;

            stepOne.SetActive(false);
            stepTwo.SetActive(true);
            stepThree.SetActive(false);
            stepFour.SetActive(false);
        }
        if (three)
        {
            one = false;
            two = false;
            four = false;

            stepOne.SetActive(false);
            stepTwo.SetActive(false);
            stepThree.SetActive(true);
            stepFour.SetActive(false);
        }

        if (four)
        {
            one = false;
            two = false;
            three = false;

            stepOne.SetActive(false);
            stepTwo.SetActive(false);
            stepThree.SetActive(false);
            stepFour.SetActive(true);

        }
    }

    public void ButtonOne()
    {
        one = false;
        two = true;
    }

    public void ButtonTwo()
    {
        two = false;
        three = true;
    }

    public void ButtonThree()
    {
        three = false;
        four = true;
    }

    /// <summary>
    /// Loads whatever scene name the caller passes, such as a UI button's argument.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
