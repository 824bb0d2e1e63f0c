/*
 * Walks the user through an array of step objects and saves progress in PlayerPrefs. The first and
 * last elements stay active for the whole tutorial, while one content step at a time is shown. A
 * "Tutorial" key marks the tutorial as running and a "FirstTime" key marks it finished, so Start
 * begins it on first launch or when an earlier run was interrupted.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
    public ObjectController controller;
    //Last of the elements is to be disabled to start finish the tutorial
    public GameObject[] steps;

    private int step;
    public int critical = 5;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("Tutorial")) 
        {
            startTutorial();
        } else if (!PlayerPrefs.HasKey("FirstTime"))
        {
            startTutorial();
        }
    }

    public void startTutorial()
    {
        
		PlayerPrefs.SetInt("Tutorial", 1);
        step = 0;
        // Activates steps[0] and steps[1] and leaves step at 1, so at least two elements are
        // needed.
        steps[step++].SetActive(true);
        steps[step].SetActive(true);
        steps[steps.Length - 1].SetActive(true);
    }

    public void moveOn(int stepsNumber = 1)
    {
        if (isSkippable())
        {
            steps[step].SetActive(false);
            step = step + stepsNumber;
            // Index Length - 1 is never a content step; with 8 elements, moving from 6 to 7 ends
            // the tutorial.
            if (step > steps.Length - 2)
            {
                endTutorial();
            }
            else
            {
                steps[step].SetActive(true);
                PlayerPrefs.SetInt("Tutorial", step);
                PlayerPrefs.Save();
            }
        }
        else{
            steps[step].SetActive(false);
            steps[0].SetActive(false);
            steps[steps.Length - 1].SetActive(false);
            PlayerPrefs.SetString("FirstTime", "done");
            PlayerPrefs.DeleteKey("Tutorial");
            PlayerPrefs.Save();
            step = 0;
        }
    }

    public void enableStep(int stepId, bool status)
    {
        // Only moves forward; a stepId below the current step is ignored.
        if (stepId >= step)
        {
            step = stepId;
            steps[step].SetActive(status);
            PlayerPrefs.SetInt("Tutorial", stepId);
            PlayerPrefs.Save();
        }
    }

    public bool isSkippable()
    {
        // With critical 5, leaving step 4 requires controller.instantiated() to be true.
        if (step + 1 == critical && !controller.instantiated())
        {
            return false;
        }
        return true;
    }

    public void endTutorial()
    {
        step = steps.Length - 2;
        steps[step].SetActive(false);
        steps[0].SetActive(false);
        steps[steps.Length - 1].SetActive(false);
        PlayerPrefs.SetString("FirstTime", "done");
        PlayerPrefs.DeleteKey("Tutorial");
        PlayerPrefs.Save();
        step = 0;
    }

    public bool tutorialMode()
    {
        return PlayerPrefs.HasKey("Tutorial");
    }

    public int activeStep()
    {
        return step;
    }
}
