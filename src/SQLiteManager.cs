using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Community.CsharpSqlite.SQLiteClient;
using Community.CsharpSqlite;

/// <summary>
/// Copies the bundled database to device storage, then sets up block and ball objects from its
/// tables.
/// </summary>
public class SQLiteManager : MonoBehaviour 
{
	private SQLiteDB db;				// Our database
	private string log;					// For debugging 
	private BlockLibrary blockLibrary;	// Reference to the block library
    private BallLibrary ballLibrary;	// Reference to the ball library
	private static Dictionary<string, int> bg;


	// Class constructor
	public SQLiteManager() 
	{
	}
	
	/// <summary>
	/// Both libraries must exist in the scene under these exact names before this runs.
	/// </summary>
	void Start() 
	{
		// We need to find our block library in order to change the block tags and append components
		blockLibrary 	= GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
        ballLibrary     = GameObject.Find("BallLibrary").GetComponent<BallLibrary>();

		db		= new SQLiteDB();
		log 	= string.Empty;


        string filename = "ParaDB.db";
        byte[] bytes = null;
        string url = Application.streamingAssetsPath + "/" + filename;
       
            
            log = log + "asset path is: " + url;
            WWW www = new WWW(url);
            // Start waits for the whole file: LevelLoader builds the level from the libraries in this frame.
            while (!www.isDone) { }
            bytes = www.bytes;
        
	    
		if(bytes != null) {
			// Path in persistentDataPath
			string path = Application.persistentDataPath + "/" + "ParaDB.db";
			// The copy is made only when no file exists yet, so the database and the play
			// statistics below are set up on first run only. Later runs keep the stored file even
			// if the bundled one changes.
			if(!File.Exists(path)) {
				using(var fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite)) {
					fileStream.Write(bytes, 0, bytes.Length);
					log = log + "\nCopy database from streaminAssets to persistentDataPath: " + path;
				}
                PlayerPrefs.SetInt("Balls_Shot", 0);
                PlayerPrefs.SetInt("Laser_Destroyed_Ball", 0);
                PlayerPrefs.SetInt("Spikes_Destroyed_Ball", 0);
                PlayerPrefs.SetInt("Portals_Used", 0);
                PlayerPrefs.SetInt("Burnt_Balls", 0);
                PlayerPrefs.SetInt("Balls_Shot", 0);
                PlayerPrefs.SetInt("Wood_Destroyed", 0);
                PlayerPrefs.SetInt("Bombs_Destroyed", 0);
			}
			
			db.Open(path); 	
			log += "\nDatabase created! named stream: stream2";
		
			// Query Blocks from database
			SQLiteQuery qr = new SQLiteQuery(db , "SELECT * FROM Block;");

			while(qr.Step()) 
			{
				// find block in the library and ignore any blocks that are not implemented/supported
				Block block = blockLibrary.GetBlockByName(qr.GetString("BlockNumber"));

				// Blocks missing from the library are skipped.
				if (!block) continue;

                // Change the blocks default tag
                block.gameObject.tag = qr.GetString("BlockTag");

                // Destroy the default info script
                DestroyImmediate(block.gameObject.GetComponent <BlockInfo>(), true);

                // Find a unique script to attach to the block, switch is used over if statements as it provides runtime safety
                switch (block.gameObject.tag)
                {
                    // Each case must add BlockInfo or a type derived from it, because the
                    // component is read back as BlockInfo straight after this switch.
                    case "RockObstacle":
                        block.gameObject.AddComponent("RockBlock");
                        break;
                    case "MetalObstacle":
                        block.gameObject.AddComponent("MetalBlock");
                        break;
                    case "IceObstacle":
                        block.gameObject.AddComponent("IceBlock");
                        break;
                    case "ExplosionObstacle":
                        block.gameObject.AddComponent("ExplosionBlock");
                        break;
                    case "Oil":
                        block.gameObject.AddComponent("OilBlock");
                        break;
                    case "PowerUp":
                        block.gameObject.AddComponent("PowerUpBlock");
                        break;
                    case "SlopeObstacle":
                        block.gameObject.AddComponent("SlopeBlock");
                        break;
                    case "JumperObstacle":
                        block.gameObject.AddComponent("JumperBlock");
                        break;
                    case "MultiBallBlock":
                        block.gameObject.AddComponent("MultiBallBlock");
                        break;
                    case "MagnetPlusObstacle":
                        block.gameObject.AddComponent("MagnetPlusBlock");
                        break;
                    case "MagnetMinusObstacle":
                        block.gameObject.AddComponent("MagnetMinusBlock");
                        break;
                    case "FanObstacle":
                        block.gameObject.AddComponent("FanBlock");
                        break;
                    case "PortalBlock":
                        block.gameObject.AddComponent("PortalBlock");
                        break;
                    case "SpikeBlock":
                        block.gameObject.AddComponent("SpikeBlock");
                        break;
                    case "LaserBlock":
                        block.gameObject.AddComponent("LaserBlock");
                        break;
                    case "GroundBlock":
                        block.gameObject.AddComponent("BlockInfo");
                        break;
                    case "WoodBlock":
                        block.gameObject.AddComponent("WoodBlock");
                        break;
                    default:
                        block.gameObject.AddComponent("BlockInfo");
                        break;
                }

				// Get a reference to the new added BlockInfo Script
				BlockInfo blockInfo = block.gameObject.GetComponent<BlockInfo>();
			    
				// Pull out block's unique block ID and store it in the Block
				blockInfo.blockID = qr.GetInteger("BlockID");

				// Query all attributes from AttributesView
				SQLiteQuery getAttr = new SQLiteQuery(db, "SELECT * FROM AttributesView WHERE BlockID=?");
				// The ID is bound as text.
				getAttr.Bind(blockInfo.blockID.ToString());
				while(getAttr.Step()) 
				{
					// Get attribute and its value
					string name = getAttr.GetString("Attrib");
					string value = getAttr.GetString("Value");

					// Attributes are set by reflection on a public field with the attribute's
					// name, and the value is always a string. A name with no such field, or a
					// field that is not a string, is logged and skipped without stopping the load.
					try 
					{
						blockInfo.GetType().GetField(name).SetValue(blockInfo, value);
					} 
					catch 
					{ 
						Debug.Log("Not a valid field name");
					}
				}	
				// Each attribute query is released before the next block starts its own.
				getAttr.Release();
			}
			qr.Release();


            qr = new SQLiteQuery(db, "SELECT * FROM Ball;");

            while (qr.Step())
            {
                // find ball in the library
                BallInfo ball = ballLibrary.GetBallByName(qr.GetString("BallName"));

                ball.gameObject.tag = qr.GetString("BallTag");
                
                ball.ballID = qr.GetString("BallID");        
                // Query all attributes from BallView
                SQLiteQuery getAttr = new SQLiteQuery(db, "SELECT * FROM BallView WHERE BallID=?");
                getAttr.Bind(ball.ballID.ToString());
                while (getAttr.Step())
                {
                    // Get attribute and its value
                    string name = getAttr.GetString("Attrib");
                    string value = getAttr.GetString("Value");

                    try
                    {
                        // Same rule as for blocks: the name must match a public string field on
                        // the ball, or it is logged and skipped.
                        ball.GetType().GetField(name).SetValue(ball, value);
                    }
                    catch
                    {
                        Debug.Log("Not a valid ball field name");
                    }
                }
                getAttr.Release();
            }

            
		    qr.Release();
			db.Close();

			Debug.Log (log);
		}
	}
    IEnumerator Download(WWW www)
	{
		yield return www;
	}


}
