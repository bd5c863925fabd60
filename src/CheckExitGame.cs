/*
 * Opens a single exit dialog when Escape is pressed by instantiating exitGamePrefab, except in
 * scenes whose name contains Loading or while InShowingPromotMoregames is true. An interstitial ad
 * can be shown first.
 */
using UnityEngine;

public class CheckExitGame : MonoBehaviour
{
    public GameObject exitGamePrefab;
    private GameObject exitGameInstance;
    public bool showAdaBeforeDialog = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (exitGamePrefab == null)
        {
            Debug.LogError(this.gameObject.name + " --> Null ExitGame Prefab", this.gameObject );
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.loadedLevelName.Contains("Loading"))
            {
                return;
            }
            // The kept instance stops repeated Escape presses from stacking dialogs. Once the
            // dialog destroys itself, Unity's null check makes this pass again.
            if (exitGameInstance == null && !(PromotSystem.PromotSystemManagers.Instance().InShowingPromotMoregames))
            {
                if (showAdaBeforeDialog)
                {
                    SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
                }
                exitGameInstance = (GameObject)Instantiate(exitGamePrefab);
                exitGameInstance.name = "ExitGame";
            }
        }
    }
}
