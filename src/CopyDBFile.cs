/*
 * Loads the bundled ParaDB.db database when the scene starts and keeps this object alive across
 * scene loads, so db stays open for the rest of the game. The bundled bytes are read through WWW
 * and written to the persistent data folder. On first run the file is written and opened directly.
 * When a copy already exists, the bundled bytes go to a temp file and the two Version tables are
 * compared. If the bundled version is newer, the player's unlocks and level results are carried
 * into the temp file, which then replaces the live one. Messages are collected in log and printed
 * once at the end.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CopyDBFile : MonoBehaviour 
{
	/// <summary>
	/// Opened by Start on the persistent copy and left open; after an upgrade it is closed and
	/// reopened on the replaced file.
	/// </summary>
	public SQLiteDB db;
	private string log;
	
    IEnumerator Start()
	{
		DontDestroyOnLoad (this.gameObject);
		
		db = new SQLiteDB();
		log = string.Empty;
		string dbfilename = "ParaDB.db";
		byte[] bytes = null;
		// copy db from stream asset to persistent path	
		{
			Debug.Log("UNITY_ANDROID");
			string dbpath = Application.streamingAssetsPath + "/" + dbfilename;
			log += "asset path is: " + dbpath;
			WWW www = new WWW(dbpath);
			// Suspends Start until the read finishes; a failed read leaves bytes null, and only a
			// note is logged.
			yield return www;
			bytes = www.bytes;
			if (bytes != null)
			{
				string filename = Application.persistentDataPath + "/ParaDB.db";
				// First run: the bundled file is written as is and opened, with no version check.
				if(!File.Exists(filename))
				{
					using(FileStream fs = new FileStream(filename, FileMode.Create,  
					              						FileAccess.Write, FileShare.ReadWrite ))
					{
						fs.Write(bytes, 0, bytes.Length);
						log += " Copy database from streaminAssets to persistentDataPath: " + filename;
					}
					db.Open(filename);
				}
				else
				{
					// FileMode.Create truncates any temp file left from an earlier start, so the
					// bundled bytes always land in an empty file.
					string tempFilename = Application.persistentDataPath + "/ParaDB_Temp.db";
					using(FileStream fs = new FileStream(tempFilename, FileMode.Create,  
					              						FileAccess.ReadWrite, FileShare.ReadWrite ))
					{
						fs.Write(bytes, 0, bytes.Length);
						log += "\nCopy database from streaminAssets to persistentDataPath: " + tempFilename;
					}
					
					db.Open(filename);
					SQLiteQuery currentQr = new SQLiteQuery(db, "SELECT * FROM Version;");
					double currentVersion = 0;
					// The loop keeps the VersionNumber of the last row returned, so rows 3 then 5
					// give 5; an empty table leaves 0.
					while(currentQr.Step())
					{
						currentVersion = currentQr.GetInteger("VersionNumber");
					}
					currentQr.Release ();
					
					SQLiteDB tempDb=new SQLiteDB();  
    				tempDb.Open(tempFilename);
					SQLiteQuery tempQr = new SQLiteQuery(tempDb, "SELECT * FROM Version;");
					double dbVersion = 0;					
					while(tempQr.Step())
					{
						dbVersion = tempQr.GetInteger("VersionNumber");
					}
					tempQr.Release ();
				
					// Only a strictly newer bundled version starts the migration. For example, 4
					// against a live 3 migrates, while 3 against 3 does not.
					if(dbVersion > currentVersion)
					{
						
						currentQr = new SQLiteQuery(db, "SELECT * FROM CharacterItems;");
						currentQr.Release();
						currentQr = new SQLiteQuery(db, "SELECT * FROM CharacterItems;");
						// Each live row's unlocked flag is written to the row with the same id in
						// the temp db. Temp rows with no live match keep their bundled values.
						while(currentQr.Step())
						{
							tempQr = new SQLiteQuery(tempDb, "UPDATE OR IGNORE CharacterItems SET unlocked='" + currentQr.GetInteger("unlocked") + "' WHERE id='" + currentQr.GetInteger("id") + "'");
							tempQr.Step();
							tempQr.Release ();
						}
						currentQr.Release ();
						
						currentQr = new SQLiteQuery(db, "SELECT * FROM CharacterSkins;");
						while(currentQr.Step())
						{
							tempQr = new SQLiteQuery(tempDb, "UPDATE OR IGNORE CharacterSkins SET unlocked='" + currentQr.GetInteger("unlocked") + "' WHERE id='" + currentQr.GetInteger("id") + "'");
							tempQr.Step();
							tempQr.Release ();
						}
						currentQr.Release ();
						
						currentQr = new SQLiteQuery(db, "SELECT * FROM World;");
						while(currentQr.Step())
						{
							tempQr = new SQLiteQuery(tempDb, "UPDATE OR IGNORE World SET Unlocked='" + currentQr.GetInteger("Unlocked") + "' WHERE WorldID='" + currentQr.GetInteger("WorldID") + "'");
							tempQr.Step();
							tempQr.Release ();
						}
						currentQr.Release ();

						currentQr = new SQLiteQuery(db, "SELECT * FROM Levels;");
						while(currentQr.Step())
						{
							// A null UserTime becomes empty, and single quotes are doubled so the
							// SQL literal stays closed; 1'2 becomes 1''2.
							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET UserTime='" + (currentQr.GetString("UserTime") ?? string.Empty).Replace("'", "''") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();
							
							// Each Levels column is copied by its own UPDATE keyed on LevelID,
							// with seven statements per live row.
							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET MushroomsNum='" + currentQr.GetInteger("MushroomsNum") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();

							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Score='" + currentQr.GetInteger("Score") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();

							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Potion='" + currentQr.GetInteger("Potion") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();

							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Time='" + currentQr.GetInteger("Time") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();

							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Mushroom='" + currentQr.GetInteger("Mushroom") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();
							
							tempQr = new SQLiteQuery(tempDb, "UPDATE Levels SET Unlocked='" + currentQr.GetInteger("Unlocked") + "' WHERE LevelID='" + currentQr.GetInteger("LevelID") + "'");
							tempQr.Step();
							tempQr.Release ();
						}
						currentQr.Release ();
						
						// Both dbs are closed before the temp file is moved over the live one, which db then reopens.
						tempDb.Close();
						db.Close();
						// The old file is deleted first because File.Move throws when the
						// destination already exists.
						File.Delete(filename);
						File.Move(tempFilename, filename);
						db.Open(filename);
					}
					else
					{
						tempDb.Close();
					}
				}
			}
			else
			{
				log += "\n bytes null";
			}
		}
		Debug.Log(log);
		yield return null;
	}
    
    private void LoadGame()
    {
        // Replaces the current scene; this object survives it because Start called
        // DontDestroyOnLoad.
        Application.LoadLevel("Menu");
    }
   
    IEnumerator Download(WWW www)
    {
        // Yielding the WWW object resumes the coroutine only once the request is done.
        yield return www;
        // Wait for download to complete
    }
	void Update()
	{
	}
	void OnGUI()
	{
	}
}
