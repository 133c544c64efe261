/*
 * Walks through the tutorial steps in order, using _counter as the shared index. Each step waits
 * uiDelay, shows its UI element in front of the overlay panel, and types out its instructions
 * letter by letter. Next and Finish stop the step's coroutines and advance. After the last step,
 * StartLevel hides the parent and calls Popwindows.instance.StartGame, which starts the level
 * timer.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TutorialManager : MonoBehaviour
{
    [Serializable]
    public class Tutorial
    {
        public GameObject UiElement;

        public GameObject animatedHand;

        [TextArea]
        public string[] instructions;

        [Range(0, 5)] public float uiDelay = 3;

        [Range(1, 7)] public float insDelay = 3;
        public bool overlay = true;
    }

    public Tutorial[] tutorial;
    public GameObject pnlIns;
    public GameObject imgOverlay;
    public GameObject pnlOverlay;
    public TextMeshProUGUI txtIns;
    private string Message;

    private int _counter = 0;

   

    void Start()
    {
        _counter = 0;

 

        StartCoroutine(ShowTutorial());
        StartCoroutine(Instructions(tutorial[_counter].instructions));
    }

    void Update()
    {

    }


    IEnumerator ShowTutorial()
    {
        yield return new WaitForSeconds(tutorial[_counter].uiDelay);

        if (tutorial[_counter].UiElement)
        {
            
            if (tutorial[_counter].overlay)
            {
                imgOverlay.GetComponent<Image>().enabled = true;
            }

            tutorial[_counter].UiElement.SetActive(true);
            // As the panel's last sibling the element draws in front of the panel's other
            // children; nextTutorial later sends it back to first sibling.
            tutorial[_counter].UiElement.transform.parent = pnlOverlay.transform;
            tutorial[_counter].UiElement.transform.SetAsLastSibling();
        }
    }

    IEnumerator nextTutorial()
    {
        if (tutorial[_counter].animatedHand)
        {
            tutorial[_counter].animatedHand.SetActive(false);
        }


        imgOverlay.GetComponent<Image>().enabled = false;


        yield return new WaitForSeconds(1.5f);

        if (tutorial[_counter].UiElement)
        {
            tutorial[_counter].UiElement.transform.SetAsFirstSibling();
        }

        _counter++;

        if (_counter < tutorial.Length)
        {
            StartCoroutine(ShowTutorial());
            StartCoroutine(Instructions(tutorial[_counter].instructions));
        }
        else if (!IsInvoking("StartLevel"))
        {
            // After the last step the level starts 3 seconds later, unless Finish has already scheduled it.
            Invoke("StartLevel", 3);
        }
    }

    void StartLevel()
    {
        transform.parent.gameObject.SetActive(false);

        Popwindows.instance.StartGame();
    }

    public void Next()
    {
        // Stops the step's pending delays and typing, so they cannot act on the next step once
        // _counter changes.
        StopAllCoroutines();
        StartCoroutine(nextTutorial());
    }

    public void Finish()
    {
        StopAllCoroutines();
        StartCoroutine(nextTutorial());

        // Records the tutorial as seen, so Popwindows starts later levels without it.
        GlobalValue.Tutorial = 1;
        // nextTutorial may also schedule StartLevel after the last step, and the IsInvoking checks
        // keep it to one call.
        if (!IsInvoking("StartLevel"))
        {
            Invoke("StartLevel", 3);
        }
    }

    public IEnumerator Instructions(string[] tips)
    {
        int countIns = 0;


        // Only the first two instructions are used: the first at once, the second after insDelay.
        // Later strings are ignored.
        if (tips.Length > 0 && tips[countIns] != null)
        {
            pnlIns.SetActive(true);
            StartCoroutine(TypeString(tips[countIns]));

            if (tips.Length > 1)
            {
                countIns++;
                yield return new WaitForSeconds(tutorial[_counter].insDelay);

                StartCoroutine(TypeString(tips[countIns]));
            }
        }
    }

    IEnumerator TypeString(string s)
    {
        Message = s;

        txtIns.text = string.Empty;

        foreach (char letter in Message.ToCharArray())
        {
            txtIns.text += letter;
            // At 0.025 s per letter, a 40-letter instruction takes about one second.
            yield return new WaitForSeconds(.025f);
        }
    }
}
