/*
 * Drives the menu's bottom bar and its music and sound panels by playing Animator states, and
 * shows two volume sliders as percentage labels. Each toggle flips a bool that starts true, where
 * true means the next press plays the open animation. Opening one panel first closes the other, so
 * at most one panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class guiscript : MonoBehaviour {
    
    public Transform bottomBar;
    bool isBarOpen;
    bool musicPanelActive;
    bool soundPanelActive;

    public AnimationClip openBar;
    public AnimationClip closeBar;

    public Slider soundSlider;
    public Slider musicSlider;

    public Text musicText;
    public Text soundtext;
    /// <summary>
    /// animators
    /// </summary>
    public Animator Slideranimator;
    public Animator musicpanelanimator;
    public Animator soundpanelanimator;

    void Start()
    {

        // True here means the bar is ready to open: the first press plays openbaranimation.
        isBarOpen = true;
        musicPanelActive = true;
        soundPanelActive = true;

    }



    // Update is called once per frame
    void Update()
    {
    
    }

    public void bottomBarFtn()
    {
        if (isBarOpen == true)
        {
            Slideranimator.Play("openbaranimation");
        }
        else
        {
            Slideranimator.Play("closbaranimation");
        }
        isBarOpen = !isBarOpen;
    }
    public void musicPanelFtn()
    {
        // soundPanelActive false means the sound panel was opened, so it is closed and its flag
        // restored before the music panel toggles.
        if (soundPanelActive == false)
        {
            soundpanelanimator.Play("soundpanelcloseanimation");
            soundPanelActive = !soundPanelActive;
        }
        if (musicPanelActive == true)
        {
            musicpanelanimator.Play("musicpanleanimation");
        }
        else
        {
            musicpanelanimator.Play("musicpanelclose");
        }
        musicPanelActive = !musicPanelActive;
    }
    public void SoundPanelFtn()
    {
        if (musicPanelActive == false)
        {
            musicpanelanimator.Play("musicpanelclose");
            musicPanelActive = !musicPanelActive;
        }

        if (soundPanelActive == true)
        {
            soundpanelanimator.Play("soundpanelopenanimation");
        }
        else
        {
            soundpanelanimator.Play("soundpanelcloseanimation");
        }
        soundPanelActive = !soundPanelActive;
    }
    public void manageMusicFtn()
    {

        // Truncates rather than rounds: a slider value of 0.456 gives 45.6, which is cast to 45
        // and shown as "45%".
        musicText.text = ((int)(musicSlider.value * 100)).ToString() + "%";
    }
    public void manageSoundFtn()
    {
        soundtext.text = ((int)(soundSlider.value * 100)).ToString() + "%";
    }

    public void share()
    {
        print("share button");

    }
    public void more()
    {
        print("more button");
    }
}
