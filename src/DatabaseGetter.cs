/*
 * Static helpers that read and write the game's SQLite data: settings, tutorials, achievements,
 * purchases, character items, levels, worlds and map blocks. Every method fetches the database
 * again through getDBFile, runs one or more SQLiteQuery objects, steps through rows, copies
 * columns into info objects or plain values, and releases the query. Most methods catch exceptions
 * and return a default instead (false, -1, 0, an empty string or null), so callers cannot tell a
 * missing row from a failure. updateNumberStars merges a finished level's results with the stored
 * best values, credits GameManager, and unlocks the next level and world. BuildMap and
 * BuildMapForSpawn place clones of BlockLibrary templates into the library's map.
 */
using UnityEngine;
using System.Collections.Generic;

public class DatabaseGetter{
	/// <summary>
	/// Looks up the scene object named "CopyDB" on every call and returns its CopyDBFile's db. If
	/// that object or component is missing, the chained call throws and the method returns null;
	/// later queries built on that null then fail inside each caller's own try block.
	/// </summary>
	private static SQLiteDB getDBFile() {
		string status = string.Empty;	
		try{		
			SQLiteDB dbRe = GameObject.Find("CopyDB").GetComponent<CopyDBFile>().db;


			return dbRe;
		} catch(System.Exception e){
			status += "\nTest Fail with Exception " + e.ToString();
			status += "\n\n Did you copy db into StreamingAssets ?\n";	
			return null;
		}	
	}	
	
	/// <summary>
	/// Returns every Tutorial row as a TutorialInfo, sorted ascending by TutorialID. On any error
	/// it returns null rather than an empty list, so callers must check for both.
	/// </summary>
	public static List<TutorialInfo> getTutorials() {
		List<TutorialInfo> tutorialList = new List<TutorialInfo>();
		try{		
			SQLiteDB dbRe = getDBFile();
			
			SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Tutorial ORDER by TutorialID;");
			while(q.Step()){
				TutorialInfo info = new TutorialInfo();
				info.tutorialID = q.GetInteger("TutorialID");
				info.tutorialName = q.GetString("TutorialName");
				info.tutorialLevel = q.GetInteger("TutorialLevel");
				
				tutorialList.Add(info);
			}
			// Released before returning; an exception thrown inside the loop skips this call and
			// jumps straight to the catch.
			q.Release();	
			return tutorialList;
		} catch {
			Debug.Log("Error getting Tutorials");
			return null;
		}
	}

    /// <summary>
    /// Reads only the first Settings row: a Sound value of exactly 1 gives true, and any other
    /// number gives false. An empty table or an error also gives false, so "off" and "unreadable"
    /// look the same to the caller.
    /// </summary>
    public static bool getSoundSettings()
    {
        try
        {
            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Settings;");
            // The loop works as an if: its body returns on the first row, so it never reads a
            // second row. That early return is why Release must also be called inside the loop.
            while (q.Step())
            {
                bool sound = (q.GetInteger("Sound")==1);
                q.Release();
                return sound;
            }
            // Reached only when the Settings table has no rows.
            q.Release();
        }
        catch
        {
            return false;
        }
        return false;
    }
    /// <summary>
    /// Same first-row pattern as getSoundSettings, returning the stored ControlType. -1 marks both
    /// an empty table and an error, so a stored value of -1 cannot be told apart from either.
    /// </summary>
    public static int getControlsSettings()
    {
        try
        {
            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Settings;");
            while (q.Step())
            {
                int controlType = (q.GetInteger("ControlType"));
                q.Release();
                return controlType;
            }
            q.Release();
        }
        catch
        {
            return -1;
        }
        return -1;
    }

    /// <summary>
    /// Returns the first Settings row's Language text, or an empty string when there is no row or
    /// the query fails.
    /// </summary>
    public static string getLanguageSettings()
    {
        try
        {
            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Settings;");
            while (q.Step())
            {
                string language = (q.GetString("Language"));
                q.Release();
                return language;
            }
            q.Release();
        }
        catch
        {
            return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Writes 1 for true and 0 for false into the Sound column of every Settings row, since the
    /// UPDATE has no WHERE clause. Returns true whenever no exception is thrown, even if no row was
    /// changed.
    /// </summary>
    public static bool updateSoundSettings(bool b)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q;
        
			// For example, b = true builds "UPDATE Settings SET Sound='1'".
			int i= (b==true)?1:0;
			q = new SQLiteQuery(dbRe, "UPDATE Settings SET Sound='" + i + "'");
			q.Step();
			q.Release();
        }
        catch
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Stores the number as quoted text in ControlType on every Settings row. Returns true unless
    /// an exception is thrown.
    /// </summary>
    public static bool updateControlSettings(int i)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q;
        
			q = new SQLiteQuery(dbRe, "UPDATE Settings SET ControlType='" + i + "'");
			q.Step();
			q.Release();
        }
        catch
        {
            return false;
        }

        return true;
    }

    public static bool updateLanguageSettings(string s)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q;
        
			// Doubling single quotes keeps the value inside the SQL string literal, so "it's" is
			// sent as 'it''s'. A null argument is stored as an empty string.
			string escaped = (s ?? string.Empty).Replace("'", "''");
			q = new SQLiteQuery(dbRe, "UPDATE Settings SET Language='" + escaped + "'");
			q.Step();
			q.Release();
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sets Unlocked to 1 on the InAppPurchase row with the matching IAPID. Returns true unless an
    /// exception is thrown, including when no row has that id.
    /// </summary>
    public static bool updateIAP(int inAppPurchaseID)
    {
        try
        {

            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE InAppPurchase SET Unlocked='1' WHERE IAPID='" + inAppPurchaseID + "'");
            q.Step();
            q.Release();

        }
        catch
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets Unlocked to 1 on the matching Achievements row. Like updateIAP, an unknown id still
    /// returns true.
    /// </summary>
    public static bool updateAchievements(int achievementID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE Achievements SET Unlocked='1' WHERE AchievementID='" + achievementID + "'");
            q.Step();
            q.Release();
        }
        catch
        {

            return false;
        }
        return true;
    }
	
	/// <summary>
	/// Has no try/catch, so a database error reaches the caller instead of producing null. Points
	/// are derived as achievementValue times 50; a value of 3 gives 150 points.
	/// </summary>
	public static List<AchievementsInfo> getAchievements() {
        List<AchievementsInfo> achievementsList = new List<AchievementsInfo>();
		
        SQLiteDB dbRe = getDBFile();
		
        SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Achievements;");
        while(q.Step()){
            AchievementsInfo info = new AchievementsInfo();
            info.achievementID = q.GetInteger("AchievementID");
            info.beforeDescription = q.GetString("BeforeDescription");
            info.afterDescription = q.GetString("AfterDescription");
            info.unlocked = q.GetInteger("Unlocked");
            info.achievementCount = q.GetInteger("AchievementCount");
            info.achievementType = q.GetString("AchievementType");
            info.achievementValue = q.GetInteger("achievementValue");
            info.points = info.achievementValue * 50;
            achievementsList.Add(info);
        }
        q.Release();
		
		return achievementsList;	
	}

    /// <summary>
    /// Returns the Unlocked value of the first row with this AchievementID. A missing id or an
    /// error returns 0, the same result as a locked achievement.
    /// </summary>
    public static int isAchievementUnlocked(int achievementID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (q.Step())
            {
                int unlocked = q.GetInteger("Unlocked");
                q.Release();
                return unlocked;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");

        }
        return 0;
    }

    /// <summary>
    /// Returns the AfterDescription text of the first matching achievement, or an empty string when
    /// there is no match or an error occurs.
    /// </summary>
    public static string getAchievementTextByID(int achievementID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (q.Step())
            {
                string text = q.GetString("AfterDescription");
                q.Release();
                return text;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");

        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the IconName column of the first matching achievement, or an empty string.
    /// </summary>
    public static string getAchievementIconByID(int achievementID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (q.Step())
            {
                string icon = q.GetString("IconName");
                q.Release();
                return icon;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");

        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the GameCenterID column of the first matching achievement, or an empty string.
    /// </summary>
    public static string getAchievementGCIDByID(int achievementID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (q.Step())
            {
                string gcID = q.GetString("GameCenterID");
                q.Release();
                return gcID;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");

        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the AndroidID column of the first matching achievement, or an empty string.
    /// </summary>
    public static string getAchievementAndroidIDByID(int achievementID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Achievements WHERE AchievementID='" + achievementID + "';");
            while (q.Step())
            {
                string androidID = q.GetString("AndroidID");
                q.Release();
                return androidID;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in isAchievementUnlocked");

        }
        return string.Empty;
    }


    /// <summary>
    /// Sets unlocked to 1 on the CharacterSkins row with this id. Errors are only logged; the
    /// caller gets no result.
    /// </summary>
    public static void updateCharacterSkins(int id)
    {
        try
        { 
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE CharacterSkins SET unlocked= 1 WHERE id='" + id+"'");
            q.Step();
            q.Release();
        }
        catch
        {
            Debug.Log("Error unlocking Skins");
        }
    }

    /// <summary>
    /// Sets unlocked to 1 on the CharacterItems row with this id. Errors are only logged.
    /// </summary>
    public static void updateCharacterItems(int id)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE CharacterItems SET unlocked = 1 WHERE id='" + id + "'");
            q.Step();
            q.Release();
        }
        catch
        {
            Debug.Log("Error unlocking Character Items");
        }
    }


    /// <summary>
    /// Writes Stars for the level as given, with no comparison against the stored value. The next
    /// update therefore overwrites it even when the new count is lower.
    /// </summary>
    public static void updateNumberOfStars(int levelID, int stars)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE Levels SET Stars='" + stars + "' WHERE LevelID='" + levelID+"'");
            q.Step();
            q.Release();

        }
        catch
        {
            Debug.Log("Error unlocking level");
        }
    }

    /// <summary>
    /// The order matters: the first UPDATE clears progress and locks every level, and the second
    /// reopens LevelID 1. Run the other way round, level 1 would end up locked. Stars, UserTime and
    /// World rows are left as they are. There is no try/catch, so errors reach the caller.
    /// </summary>
    public static void resetGame()
    {
        SQLiteDB dbRe = getDBFile();
        SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE Levels SET Time = '0', Potion = '0', Mushroom = '0', Score = '0', MushroomsNum = '0', Unlocked = '0'");
        q.Step();
        q.Release();


        q = new SQLiteQuery(dbRe, "UPDATE Levels SET Unlocked = '1' WHERE LevelID='1'");
        q.Step();
        q.Release();
    }


    /// <summary>
    /// Records a finished level. It loads the stored row, keeps the larger value for Time, Potion,
    /// Mushroom, Score and MushroomsNum, and keeps the smaller UserTime. It credits the gained
    /// mushrooms and potions to GameManager, writes the merged row, and unlocks what comes next. It
    /// returns true only when the stored UserTime was lower than the new one, meaning the new run
    /// did not beat it. It returns false after an error, in which case nothing past the failing
    /// step is written.
    /// </summary>
    public static bool updateNumberStars(int levelID, int time, int potion, int mushrooms, int score, int mushroomsNum, float userTime, int PotionNum)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q;

            int currentTime = 0;
            int currentPotion = 0;
            int currentMushroom = 0;
            int currentScore = 0;
            int currentMushroomsNum = 0;
            int currentPotionNum = 0;
            string usetTimeCurrent = string.Empty;

            // If several rows matched, the loop would leave the last one's values. With no row,
            // the counters stay 0 and usetTimeCurrent stays an empty string.
            q = new SQLiteQuery(dbRe, "SELECT * FROM Levels WHERE LevelID='" + levelID + "'");
            while (q.Step())
            {
                currentTime = q.GetInteger("Time");
                currentPotion = q.GetInteger("Potion");
                currentMushroom = q.GetInteger("Mushroom");
                currentScore = q.GetInteger("Score");
                currentMushroomsNum = q.GetInteger("MushroomsNum");
                usetTimeCurrent = q.GetString("UserTime");
            }
            q.Release();

            // Best values are kept column by column. For example, a stored Score of 800 against a
            // new 500 writes 800, while a new Time of 40 against a stored 30 writes 40.
            if (currentTime > time)
            {
                time = currentTime;
            }
            if (currentPotion > potion)
            {
                potion = currentPotion;
            }
            if (currentMushroom > mushrooms)
            {
                mushrooms = currentMushroom;
            }
            if (currentScore > score)
            {
                score = currentScore;
            }

            bool reduced = false;
            // The stored time is parsed from text. An empty string, as left when no row was found,
            // makes float.Parse throw, which jumps to the catch before anything is written.
            // Example: stored "12.5" against a new 14 keeps 12.5 and returns true; a new 10 is
            // written and the method returns false.
            if (float.Parse(usetTimeCurrent) < userTime)
            {
                reduced = true;
                userTime = float.Parse(usetTimeCurrent);
            }

            // Only a gain is credited. Stored 3 against a new 5 calls updateMushrooms(2); an equal
            // count passes 0, and a lower new count is replaced by the stored one and credits
            // nothing.
            if (currentMushroomsNum > mushroomsNum)
            {
                mushroomsNum = currentMushroomsNum;
            }
            else
            {
                GameManager.instance.updateMushrooms(mushroomsNum - currentMushroomsNum);
            }

            // currentPotionNum is never loaded from the row and stays 0. Any non-negative
            // PotionNum therefore goes to updatePotions in full; for example, 2 calls
            // updatePotions(2).
            if (currentPotionNum > PotionNum)
            {
                PotionNum = currentPotionNum;
            }
            else
            {
                GameManager.instance.updatePotions(PotionNum - currentPotionNum);
            }

            // Writes the merged values back, with UserTime stored through float.ToString. Stars
            // and the potion count are not part of this UPDATE.
            q = new SQLiteQuery(dbRe, "UPDATE Levels SET Time = '" + time + "', Potion = '" + potion + "', Mushroom = '" + mushrooms + "', Score = '" + score+ "', MushroomsNum = '" + mushroomsNum + "', UserTime = '" + userTime.ToString() + "' WHERE LevelID='" + levelID + "'");
            q.Step();
            q.Release();

            // Overwrites "levels" with this level id even when replaying an earlier level:
            // replaying 5 after reaching 40 stores 5.
            PlayerPrefs.SetInt("levels", levelID);
            GameManager.instance.checkAchievmentByName("levels", levelID);
            int nextLevelID = levelID + 1;
            // Completing level 149 unlocks 150, while completing 150 unlocks nothing further. The
            // world step below sits inside this check, so it is also skipped for level 150.
            if (nextLevelID <= 150)
            {
                q = new SQLiteQuery(dbRe, "UPDATE Levels SET Unlocked = '1' WHERE LevelID='" + nextLevelID + "'");
                q.Step();
                q.Release();
                if (levelID % 30 == 0)
                {
                    // For example, levelID 60 gives 60 / 30 + 1 = 3, so World 3 is unlocked.
                    int nextWorldId = (levelID / 30) + 1;

                    // The PlayerPrefs "world" counter keeps the most worlds closed so far (level 30
                    // closes world 1), so replaying level 30 does not raise it again.
                    int currentWorld = PlayerPrefs.GetInt("world");
                    currentWorld = System.Math.Max(currentWorld, levelID / 30);
                    PlayerPrefs.SetInt("world", currentWorld);
                    GameManager.instance.checkAchievmentByName("world", currentWorld);
                    q = new SQLiteQuery(dbRe, "UPDATE World SET Unlocked = '1' WHERE WorldID='" + nextWorldId + "'");
                    q.Step();
                    q.Release();
                }
            }

            return reduced;
        }
        catch
        {
            Debug.Log("Error updating level");
        }
        // Reached only after an exception has been caught and logged.
        return false;
    }

    /// <summary>
    /// Adds up MushroomsNum over every Levels row. An empty table and an error both give 0.
    /// </summary>
    public static int getMushroomsNum()
    {
        try
        {
            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Levels;");
            int total = 0;
            while (q.Step())
            {
                total += q.GetInteger("MushroomsNum");
            }
            q.Release();
            return total;
        }
        catch
        {
            Debug.Log("Error getting mushrooms");
        }
        return 0;
    }

    /// <summary>
    /// Sets Unlocked to 1 on the Levels row with this LevelID. Errors are only logged.
    /// </summary>
    public static void unlockLevel(int levelID)
    {
        try
        {

            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE Levels SET Unlocked='1' WHERE LevelID='" + levelID + "'");
            q.Step();
            q.Release();
        }
        catch
        {
            Debug.Log("Error unlocking level");
        }
    }

    /// <summary>
    /// Sets Unlocked to 1 on the World row with this WorldID. Errors are only logged.
    /// </summary>
    public static void unlockWorld(int worldID)
    {
        try
        {

            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "UPDATE World SET Unlocked='1' WHERE WorldID='" + worldID + "'");
            q.Step();
            q.Release();
        }
        catch
        {
            Debug.Log("Error unlocking world");
        }
    }



    /// <summary>
    /// Returns Unlocked for the first matching level, or 0 when no row matches or an error occurs,
    /// which reads the same as locked.
    /// </summary>
    public static int isLevelUnlocked(int levelID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Levels WHERE LevelID='" + levelID + "';");
            while (q.Step())
            {
                int unlocked = q.GetInteger("Unlocked");
                q.Release();
                return unlocked;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in isLevelUnlocked");

        }
        return 0;
    }
    /// <summary>
    /// Returns the stored Stars for the level, or 0 when no row matches or an error occurs.
    /// </summary>
    public static int getNumberOfStars(int levelID)
    {
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Levels WHERE LevelID='" + levelID + "';");
            while (q.Step())
            {
                int stars = q.GetInteger("Stars");
                q.Release();
                return stars;
            }
            q.Release();
        }
        catch
        {
            Debug.Log("error in getNumberOfStars");

        }
        return 0;
    }
	
	
	/// <summary>
	/// Maps every Levels row into a LevelInfo. There is no ORDER BY, so the list comes back in
	/// whatever order SQLite returns the rows. Returns null on error.
	/// </summary>
	public static List<LevelInfo> getLevels() {
		List<LevelInfo> levelList = new List<LevelInfo>();
		try{		
			SQLiteDB dbRe = getDBFile();
			
			SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Levels;");
			while(q.Step()){
				LevelInfo info = new LevelInfo();
				info.worldID = q.GetInteger("WorldID");
				info.levelID = q.GetInteger("LevelID");
				info.levelTime = q.GetInteger("LevelTime");
				info.starsToUnlock = q.GetInteger("StarsToUnlock");
				info.stars = q.GetInteger("Stars");
				info.type = q.GetString("Type");
				info.unlocked = q.GetInteger("Unlocked");
                info.levelNumber = q.GetString("LevelNumber");
                info.mapID = q.GetInteger("MapID");
                info.tutorialID = q.GetInteger("TutorialID");

                info.mushroom = q.GetInteger("Mushroom");
                info.time = q.GetInteger("Time");
                info.potion = q.GetInteger("Potion");
                info.score = q.GetInteger("Score");

				levelList.Add(info);
			}
			q.Release();	
			return levelList;
		} catch {
			Debug.Log("Error getting levels");
			return null;
		}
	}


    /// <summary>
    /// Uses the same column-to-field mapping as getLevels but only for one WorldID, so any change
    /// to LevelInfo fields must be made in both places.
    /// </summary>
    public static List<LevelInfo> getLevelsByWorldId(int WorldId)
    {
        List<LevelInfo> levelList = new List<LevelInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Levels WHERE WorldID ='" + WorldId + "';");
            while (q.Step())
            {
                LevelInfo info = new LevelInfo();
                info.worldID = q.GetInteger("WorldID");
                info.levelID = q.GetInteger("LevelID");
                info.levelTime = q.GetInteger("LevelTime");
                info.starsToUnlock = q.GetInteger("StarsToUnlock");
                info.stars = q.GetInteger("Stars");
                info.type = q.GetString("Type");
                info.unlocked = q.GetInteger("Unlocked");
                info.levelNumber = q.GetString("LevelNumber");
                info.mapID = q.GetInteger("MapID");
                info.tutorialID = q.GetInteger("TutorialID");
                info.mushroom = q.GetInteger("Mushroom");
                info.time = q.GetInteger("Time");
                info.potion = q.GetInteger("Potion");
                info.score = q.GetInteger("Score");

                levelList.Add(info);
            }
            q.Release();
            return levelList;
        }
        catch
        {
            Debug.Log("Error getting levels");
            return null;
        }
    }


    /// <summary>
    /// When no World row matches, this returns a new WorldInfo with default field values rather
    /// than null. Null comes back only from the catch. LIMIT 1 means the loop body runs at most
    /// once.
    /// </summary>
    public static WorldInfo getWorldById(int WorldId)
    {
        WorldInfo worldInfo = new WorldInfo();
        try
        {
            SQLiteDB dbRe = getDBFile();

            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM World WHERE WorldID ='" + WorldId + "'LIMIT 1;");
            while (q.Step())
            {

                worldInfo.worldID = q.GetInteger("WorldID");
                worldInfo.worldName = q.GetString("Name");
                worldInfo.iconName = q.GetString("Icon");
                worldInfo.Unlocked = q.GetInteger("Unlocked");
                worldInfo.starsToUnlock = q.GetInteger("StarsToUnlock");
                worldInfo.order = q.GetInteger("WOrder");

            }
            q.Release();

            return worldInfo;
        }
        catch
        {
            Debug.Log("Error getting World by ID");
            return null;
        }
    }

    /// <summary>
    /// Returns every World row as a WorldInfo in the order SQLite returns them, or null on error.
    /// </summary>
    public static List<WorldInfo> getWorlds()
    {
        List<WorldInfo> worldList = new List<WorldInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM World;");
            while (q.Step())
            {
                WorldInfo info = new WorldInfo();
                info.worldID = q.GetInteger("WorldID");
                info.worldName = q.GetString("Name");
                info.iconName = q.GetString("Icon");
                info.Unlocked = q.GetInteger("Unlocked");
                info.starsToUnlock = q.GetInteger("StarsToUnlock");
                info.order = q.GetInteger("WOrder");
                worldList.Add(info);
            }
            q.Release();

            return worldList;
        }
        catch
        {
            Debug.Log("Error getting Worlds");
            return null;
        }
    }

    /// <summary>
    /// The brackets around order quote it as a column name, since ORDER is an SQL keyword. price is
    /// read as text here, whereas CharacterItems reads price as an integer.
    /// </summary>
    public static List<CharacterSkinInfo> getCharacterSkins()
    {
        List<CharacterSkinInfo> listSkin = new List<CharacterSkinInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM CharacterSkins ORDER BY [order];");
            while (q.Step())
            {
                CharacterSkinInfo skin = new CharacterSkinInfo();
               
                skin.id = q.GetInteger("id");
                skin.name = q.GetString("name");
                skin.description = q.GetString("description");
                skin.image = q.GetString("image");
                skin.powerup_type = q.GetInteger("powerup_type");
                skin.powerup_amount = q.GetInteger("powerup_amount");
                skin.unlocked = q.GetInteger("unlocked");
                skin.price = q.GetString("price");


                listSkin.Add(skin);
            }
            q.Release();

            return listSkin;
        }
        catch
        {
            Debug.Log("Error getting Skins");
            return null;
        }
    } 

    /// <summary>
    /// Returns CharacterItems rows whose type is exactly 'Hats', including their PosX/PosY
    /// placement values. Returns null on error.
    /// </summary>
    public static List<CharacterItemInfo> getCharacterHats()
    {
        List<CharacterItemInfo> characterItems = new List<CharacterItemInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM CharacterItems WHERE type = 'Hats';");
            while (q.Step())
            {
                CharacterItemInfo info = new CharacterItemInfo();

                info.id = q.GetInteger("id");
                info.name = q.GetString("name");
                info.image = q.GetString("image");
                info.type = q.GetString("type");
                info.unlocked = q.GetInteger("unlocked");
                info.price = q.GetInteger("price");

                info.posX = q.GetInteger("PosX"); 
                info.posY = q.GetInteger("PosY"); 


                characterItems.Add(info);
            }
            q.Release();

            return characterItems;
        }
        catch
        {
            Debug.Log("Error getting Hats");
            return null;
        }
    }

    /// <summary>
    /// Same mapping as getCharacterHats, filtered to type 'Moustaches'.
    /// </summary>
    public static List<CharacterItemInfo> getCharacterMoustaches()
    {
        List<CharacterItemInfo> characterItems = new List<CharacterItemInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM CharacterItems WHERE type = 'Moustaches';");
            while (q.Step())
            {
                CharacterItemInfo info = new CharacterItemInfo();

                info.id = q.GetInteger("id");
                info.name = q.GetString("name");
                info.image = q.GetString("image");
                info.type = q.GetString("type");
                info.unlocked = q.GetInteger("unlocked");
                info.price = q.GetInteger("price");

                info.posX = q.GetInteger("PosX");
                info.posY = q.GetInteger("PosY");


                characterItems.Add(info);
            }
            q.Release();

            return characterItems;
        }
        catch
        {
            Debug.Log("Error getting Moustaches");
            return null;
        }
    }

    /// <summary>
    /// Filters to type 'Accessories' and additionally reads the colorR, colorG and colorB columns,
    /// which the hat and moustache lists leave at their defaults.
    /// </summary>
    public static List<CharacterItemInfo> getCharacterAccessories()
    {
        List<CharacterItemInfo> characterItems = new List<CharacterItemInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM CharacterItems WHERE type = 'Accessories';");
            while (q.Step())
            {
                CharacterItemInfo info = new CharacterItemInfo();

                info.id = q.GetInteger("id");
                info.name = q.GetString("name");
                info.image = q.GetString("image");
                info.type = q.GetString("type");
                info.unlocked = q.GetInteger("unlocked");
                info.price = q.GetInteger("price");

                info.posX = q.GetInteger("PosX");
                info.posY = q.GetInteger("PosY");

                info.colorR = q.GetInteger("colorR");
                info.colorG = q.GetInteger("colorG");
                info.colorB = q.GetInteger("colorB");

                characterItems.Add(info);
            }
            q.Release();

            return characterItems;
        }
        catch
        {
            Debug.Log("Error getting Moustaches");
            return null;
        }
    }


    /// <summary>
    /// Unlike the other list readers, this returns null on error without logging anything.
    /// </summary>
    public static List<CollectableInfo> getCollectables()
    {
        List<CollectableInfo> list = new List<CollectableInfo>();
        try
        {
            SQLiteDB dbRe = getDBFile();
            SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM Collectables;");
            while (q.Step())
            {
                CollectableInfo info = new CollectableInfo();

                info.collectableID = q.GetInteger("CollectableID");
                info.collectableName = q.GetString("Name");
                info.collectableImage = q.GetString("Icon");
                info.worldID = q.GetInteger("WorldID");

                info.levelID = q.GetInteger("LevelID");


                list.Add(info);
            }
            q.Release();

            return list;
        }
        catch
        {
            return null;
        }
    }



    /// <summary>
    /// Loads the MapBlocks rows for this map id but only instantiates templates tagged WoodBlock,
    /// JumperObstacle, ExplosionObstacle or OneDirection; other rows are skipped. ColumnRow holds
    /// "column,row", so "4,7" places the clone at column 4, row 7, layer 0. There is no try/catch,
    /// so a bad number or a missing template stops the method without releasing the query.
    /// </summary>
    public static void BuildMapForSpawn(int LevelID)
    {
        BlockMap map = GameObject.Find("BlockLibrary").gameObject.GetComponent<BlockLibrary>().map;
        SQLiteDB dbRe = getDBFile();
        SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM MapBlocks WHERE MapID=" + LevelID.ToString() + ";");
        while (q.Step()) {
            string[] columnRow = q.GetString("ColumnRow").Split(',');
            BlockLibrary bl = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
            Block block = bl.GetBlockByName(q.GetString("BlockName"));
            if(block.gameObject.tag == "WoodBlock" || block.gameObject.tag == "JumperObstacle" || block.gameObject.tag == "ExplosionObstacle" || block.gameObject.tag == "OneDirection")
            {

                // Copying the template's name stops Unity's Instantiate from leaving the "(Clone)"
                // suffix, keeping the clone's name equal to the name used in MapBlocks.
                Block blockNew = Object.Instantiate(block) as Block;
                blockNew.name = block.name;
                map.SetBlockAt(System.Convert.ToInt16(columnRow[0]), System.Convert.ToInt16(columnRow[1]), 0,blockNew, true);
                // The direction is set on whatever block the map holds at that cell after
                // SetBlockAt, and the stored OneDirectionRotation integer is cast straight to the
                // Direction enum.
                Block placedBlock = map.GetBlockAt(System.Convert.ToInt16(columnRow[0]), System.Convert.ToInt16(columnRow[1]), 0);
                if (placedBlock.gameObject.tag == "OneDirection")
                {
                    placedBlock.gameObject.GetComponent<OneDirectionBlock>().direction = (OneDirectionBlock.Direction)(q.GetInteger("OneDirectionRotation"));
                }

            }
        }
        q.Release();
    }

    /// <summary>
    /// Instantiates every MapBlocks row for this map id. It sets the BlockInfo movement values on
    /// each block, applies extra columns according to the block's tag, and hides every GiftBlock so
    /// that exactly one, chosen at random, is shown at the end. It also moves Devy on every row.
    /// Like BuildMapForSpawn, errors are not caught.
    /// </summary>
    public static void BuildMap(int LevelID)
    {
        BlockMap map = GameObject.Find("BlockLibrary").gameObject.GetComponent<BlockLibrary>().map;
        SQLiteDB dbRe = getDBFile();
        SQLiteQuery q = new SQLiteQuery(dbRe, "SELECT * FROM MapBlocks WHERE MapID=" + LevelID.ToString() + ";");
        List<Block> gifts = new List<Block>();
        while (q.Step())
        {
            string[] columnRow = q.GetString("ColumnRow").Split(',');

            BlockLibrary bl = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
            Block block = bl.GetBlockByName(q.GetString("BlockName"));
            Block blockNew = Object.Instantiate(block) as Block;
            blockNew.name = block.name;
            map.SetBlockAt(System.Convert.ToInt16(columnRow[0]), System.Convert.ToInt16(columnRow[1]), 0,blockNew, true);
            Block placedBlock = map.GetBlockAt(System.Convert.ToInt16(columnRow[0]), System.Convert.ToInt16(columnRow[1]), 0);

            // Every placed block is assumed to carry a BlockInfo component. Without one,
            // GetComponent returns null and this line throws.
            placedBlock.gameObject.GetComponent<BlockInfo>().MovingLeft = q.GetInteger("MoveLeft");

            placedBlock.gameObject.GetComponent<BlockInfo>().MovingRight =  q.GetInteger("MoveRight");

            placedBlock.gameObject.GetComponent<BlockInfo>().patrolAxis =(PatrollingEntity.PatrolAxis)( q.GetInteger("PatrolAxis") );




            if (placedBlock.gameObject.tag == "FanObstacle")
            {
                placedBlock.gameObject.GetComponent<FanBlock>().fanRotation = (FanBlock.FanRotaion)(q.GetInteger("FanRotation"));
            }

            if (placedBlock.gameObject.tag == "PortalBlock")
            {
                placedBlock.gameObject.GetComponent<PortalBlock>().portalColor = (PortalBlock.PortalColor)(q.GetInteger("PortalColor"));
            }

            if (placedBlock.gameObject.tag == "LaserBlock")
            {
                // Laser timings are stored as text and parsed as floats. The LaserBlock tag is
                // checked twice, once here and once for rotation below, and both branches run for
                // the same block.
                placedBlock.gameObject.GetComponent<LaserBlock>().offTime = float.Parse(q.GetString("LaserOff"));
                placedBlock.gameObject.GetComponent<LaserBlock>().onTime = float.Parse(q.GetString("LaserOn"));
                placedBlock.gameObject.GetComponent<LaserBlock>().heatTime = float.Parse(q.GetString("LaserHeat"));
                


            }
            if (placedBlock.gameObject.tag == "SpikeBlock")
            {
                placedBlock.gameObject.GetComponent<SpikeBlock>().spikeRotation = (SpikeBlock.SpikeRotaion)(q.GetInteger("SpikeRotation"));
            }
            if (placedBlock.gameObject.tag == "LaserBlock")
            {
                placedBlock.gameObject.GetComponent<LaserBlock>().laserRotation = (LaserBlock.LaserRotaion)(q.GetInteger("LaserRotation"));
            }
            if (placedBlock.gameObject.tag == "ArrowBlock")
            {
                placedBlock.gameObject.GetComponent<ArrowBlock>().arrowRotation = (ArrowBlock.ArrowRotaion)(q.GetInteger("ArrowRotation"));
            }
            if (placedBlock.gameObject.tag == "SpikeThrower")
            {
                placedBlock.gameObject.GetComponent<SpikesThrower>().throwerRotation = (SpikesThrower.ThrowerRotaion)(q.GetInteger("ThrowerRotation"));
            }
            
            // Only a stored 1 makes the block circular; any other value gives false.
            placedBlock.gameObject.GetComponent<BlockInfo>().Circular =(q.GetInteger("Circular") == 1) ? true : false;
            if (placedBlock.gameObject.tag == "AlphaBlock")
            {
                placedBlock.gameObject.GetComponent<AlphaBlock>().onTime  = q.GetInteger("AlphaOn");
                placedBlock.gameObject.GetComponent<AlphaBlock>().offTime = q.GetInteger("AlphaOff");

            }

            if (placedBlock.gameObject.tag == "FallingBlock")
            {
                // FallingMass and FallingCooling are stored as text, so int.Parse throws on a
                // decimal or an empty value.
                placedBlock.gameObject.GetComponent<FallingBlock>().weight = int.Parse(q.GetString("FallingMass"));
                placedBlock.gameObject.GetComponent<FallingBlock>().cooldown = int.Parse(q.GetString("FallingCooling"));

            }

            if (placedBlock.gameObject.tag == "OneDirection")
            {
                placedBlock.gameObject.GetComponent<OneDirectionBlock>().direction = (OneDirectionBlock.Direction)(q.GetInteger("OneDirectionRotation"));
            }

            // Gifts stay inactive during the loop so that only the one picked after it is ever
            // shown.
            if (placedBlock.gameObject.tag == "GiftBlock")
            {
                gifts.Add(placedBlock);
                placedBlock.gameObject.SetActive(false);
            }

            // Devy is repositioned for every row, so the DevilLocationX/Y of the last row
            // processed decides the final position.
            float x = float.Parse(q.GetString("DevilLocationX"));
            float y = float.Parse(q.GetString("DevilLocationY"));


            GameObject.Find("Devy").transform.localPosition = new Vector3(x,y,0);

        }


        if (gifts.Count > 0)
        {
            // The integer overload of Random.Range excludes its upper bound: with 3 gifts, rnd is
            // 0, 1 or 2, so exactly one gift is turned back on.
            int rnd = Random.Range(0, gifts.Count);
            gifts[rnd].gameObject.SetActive(true);
        }
        q.Release();
    }
}
