/*
 * Switches one on-screen button between run and trot. A Run press sets the horse's Speed3, shows
 * the trot sprite and renames the button to Trot. A Trot press does the reverse with Speed2.
 */
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class RunTrotHandler : MonoBehaviour
{
    public Image imgButton;
    public Animal horse;

    public Sprite spRun, spTrot;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Run"))
        {
            // With no image assigned, the sprite swap is skipped but the speed change still
            // happens.
            if (imgButton)
            {
                imgButton.sprite = spTrot;
            }
            // The button's ButtonHandler name is changed to the opposite input, which is the other
            // button this Update checks.
            GetComponent<ButtonHandler>().Name = "Trot";
            if(horse)
            {
                horse.Speed3 = true;
            }
            else
            {
                // With no horse assigned, the handler falls back to the Animal on
                // Popwindows.instance.Horse and looks it up on every press.
                Popwindows.instance.Horse.GetComponent<Animal>().Speed3 = true;
            }
        }
        else if (CrossPlatformInputManager.GetButtonDown("Trot"))
        {
            if (imgButton)
            {
                imgButton.sprite = spRun;
            }
            GetComponent<ButtonHandler>().Name = "Run";

            if (horse)
            {
                horse.Speed2 = true;
            }
            else
            {
                Popwindows.instance.Horse.GetComponent<Animal>().Speed2 = true;
            }
        }
    }
}
