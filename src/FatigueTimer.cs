/*
 * Estimates current fatigue from the stored value plus one point per four minutes of server time
 * since it was recorded, capped at the maximum, and shows it as current/max on a label. Update
 * polls this every 60 frames and disables itself once fatigue is full.
 */
using UnityEngine;

public class FatigueTimer : MonoBehaviour
{

    public UILabel FatigueLabel;

    public static int GetCurrFatigue()
    {
        if (UIDataManager.Instance.role == null)
        {
            return 0;
        }

        int lastFatigue = UIDataManager.Instance.role.RoleInfo.Fatigue;
        int maxFatigue = UIDataManager.Instance.role.RoleInfo.MaxFatigue;

        if (lastFatigue > maxFatigue)
        {
            return lastFatigue;
        }

        // Elapsed local time is added to the server time, so the difference is current server
        // time minus record time.
        long currTicks = System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks;
        System.DateTime currTime = new System.DateTime(currTicks + UIDataManager.Instance.serverTicks);
        System.DateTime recordTime = new System.DateTime(UIDataManager.Instance.role.RoleInfo.RecordFatigueTime);

        // Whole minutes are cut before dividing, so 10.9 minutes gives 10 / 4 = 2 points.
        int totalMinutes = (int)(currTime - recordTime).TotalMinutes / 4;

        // Example: stored 30, max 50 and 100 minutes elapsed gives 25 points, clamped to the 20
        // still free, so 50. A negative elapsed time clamps to 0.
        int currentFatigue = Mathf.Clamp(totalMinutes, 0, maxFatigue - lastFatigue) + lastFatigue;

        return currentFatigue;
    }


    void Update()
    {
        if (Time.frameCount % 60 == 0)
        {
            int currentFatigue = GetCurrFatigue();

            if (UIDataManager.Instance.role == null)
            {
                return;
            }

            int maxFatigue = UIDataManager.Instance.role.RoleInfo.MaxFatigue;

            if (currentFatigue >= maxFatigue)
            {
                enabled = false;

            }

            FatigueLabel.text = string.Format("{0}/{1}", currentFatigue , maxFatigue);

        }


    }
}
