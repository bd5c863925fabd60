/*
 * Grants a one-time purchase reward when the tip finishes its item animation or is hidden,
 * whichever comes first, and the hasGetReward flag turns the later call into a no-op. The reward
 * adds coinNumber coins and unlocks every car whose unlock item matches rewardItemUnlockType. It
 * then clears the top bar selection and posts the page refresh and purchase reward notifications.
 */
using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class FirstPurchaseTipW : ItemsTipW
{
    public int coinNumber = 100000;

    public GameDataEditor.GDEUnlockTypeDataKeys rewardItemUnlockType = GameDataEditor.GDEUnlockTypeDataKeys.Gift;

    bool hasGetReward;

    protected override void Start()
    {
        OnHide.AddListener(GetReward);
        base.Start();
    }

    protected override void PlayItemAnimFinish()
    {
        GetReward();
        base.PlayItemAnimFinish();
    }

    public void GetReward()
    {
        if (hasGetReward)
            return;
        hasGetReward = true;

        if (coinNumber > 0)
            Main.EarnMoney(coinNumber);

        // A Null reward type skips car unlocking; the coins are still paid.
        if (rewardItemUnlockType != GameDataEditor.GDEUnlockTypeDataKeys.Null)
        {
            var cars = new List<GameDataEditor.GDECarData>();

            // Takes the garage's own car list when a garage exists, otherwise the car list from
            // game data.
            if (Garage.garage != null)
                cars = Garage.garage.cars;
            else
                cars = GDEDataExtensions.GetDataList<GameDataEditor.GDECarData>();

            for (int i = 0; i < cars.Count; i++)
            {
                if (UnlockTypePanel.UnlockTypeAvailable(cars[i].unLockItem.unlockType, rewardItemUnlockType))
                    cars[i].isunlock = true;
            }
        }


        if (TopBarW.instance != null)
            TopBarW.instance.SetAllUnchoosed();
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
    }
}
