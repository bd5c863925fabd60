/*
 * Drives one level button in the level grid. LevelSelect sets level and starCount, then calls
 * SetLock or SetUnLock, which show or hide the lock and the star group and draw the level number
 * from digit sprites. Clicking an unlocked button stores the level in user data, loads the ingame
 * scene through Loading, and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class LevelIcon : MonoBehaviour
{
    public Text levelText;

    public Image lockimage;

    public Image[] stars;
    public Image star;

    public int level = 0;

    public int starCount = 0;

    public bool islock;

    public Image levelText1;

    public Image levelText2;

    public Sprite[] levelIcon;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLock()
    {
        islock = true;
        lockimage.enabled = true;
        star.transform.localScale = Vector3.zero;
        levelText.enabled = true;
        levelText.text = string.Empty + level;
        SetLevelText();
    }

    public void SetUnLock()
    {
        islock = false;
        lockimage.enabled = false;
        star.transform.localScale = Vector3.one;
        levelText.enabled = true;
        levelText.text = string.Empty + level;
        SetLevelText();
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < starCount)
            {
                stars[i].color = Color.white;
            }
            else
            {
                // Stars at or beyond starCount are tinted dark with zero alpha, so they do not
                // show.
                stars[i].color = new Vector4(0.3f, 0.3f, 0.3f, 0);
            }
        }
    }

    public void OnClick()
    {
        MasterAudio.PlaySound("Menu_Click01");
        if (!islock)
        {
            // The level is written to user data before the scene load starts.
            Main.Sington().GetUserData().nowlevel = level;
            Loading.LoadScene("ingame", "Loading");
            GoogleAnalyticsV4.instance.LogEvent("PlayLevel", "Level" + level.ToString(), "money", 0);
        }
    }

    void SetLevelText()
    {
        // Example: level 23 gives tens 2 and units 3, so the two images show sprites 2 and 3.
        // Level 7 gives tens 0, so the tens image is hidden and only sprite 7 shows.
        int tens = level / 10;
        if (tens == 0)
        {
            levelText1.gameObject.SetActive(false);
        }
        else
        {
            levelText1.sprite = levelIcon[tens];
        }
        levelText2.sprite = levelIcon[level % 10];
    }
}
