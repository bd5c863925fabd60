/*
 * Handles the exit dialog's buttons: Yes quits the application, No destroys the dialog, and
 * ShowMoreGame opens the more-games page and then destroys the dialog.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public bool moreGamesPublisherPageFlag = false;

    // Use this for initialization
    void Start()
    {

    }


    public void Yes()
    {
        Application.Quit();
        Debug.Log("Application.Quit ();");
    }
    public void No()
    {
        Destroy(this.gameObject);
    }

    public void ShowMoreGame()
    {
        MoreGameButton.OpenMoreGames(moreGamesPublisherPageFlag, "ExitGameDialog");
        Destroy(this.gameObject);
    }
}
