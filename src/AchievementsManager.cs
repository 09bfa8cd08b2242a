/*
 * Keeps the achievement list loaded from DatabaseGetter in memory and marks an entry unlocked once
 * a progress count reaches its threshold. checkAchievementByName takes the count from the caller,
 * while CheckForAchievements reads it from PlayerPrefs. Both set unlocked only in memory, so
 * updateDBAchievements must run afterwards to persist the change.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager
{
    private List<AchievementsInfo> achievements = new List<AchievementsInfo>();
    
    public AchievementsManager()
    {
        achievements = DatabaseGetter.getAchievements();
    }

    public AchievementsInfo getAchievementByID(int achievementID)
    {
        for(int index = 0; index < achievements.Count; index++)
        {
            if(achievements[index].achievementID == achievementID)
            {
                return achievements[index];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first locked entry of this type whose threshold the count meets, and marks it
    /// unlocked. For example, a count of 10 unlocks a threshold of 10 but not 11. One call unlocks
    /// at most one entry, and it returns null when none qualifies.
    /// </summary>
    public AchievementsInfo checkAchievementByName(string name, int count)
    {
        for (int index = 0; index < achievements.Count; index++)
        {
            if (achievements[index].achievementType == name && count >= achievements[index].achievementCount && achievements[index].unlocked == 0)
            {
                achievements[index].unlocked = 1;
                return achievements[index];
            }
        }

        return null;
    }

    public AchievementsInfo CheckForAchievements()
    {
        for (int index = 0; index < achievements.Count; index++)
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so an unsaved type only
            // unlocks entries with a threshold of 0 or below.
            int count = PlayerPrefs.GetInt(achievements[index].achievementType);

            if (count >= achievements[index].achievementCount && achievements[index].unlocked == 0)
            {
                achievements[index].unlocked = 1;
                return achievements[index];
            }
        }

        return null;
    }

    /// <summary>
    /// Sends every entry whose unlocked value is 1, including entries that were already unlocked
    /// when loaded.
    /// </summary>
    public void updateDBAchievements()
    {
        for (int index = 0; index < achievements.Count; index++)
        {
            if(achievements[index].unlocked == 1)
            {
                DatabaseGetter.updateAchievements(achievements[index].achievementID);
            }
        }
    }
}
