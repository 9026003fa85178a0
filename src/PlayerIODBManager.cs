/*
 * Singleton that stores a DatabaseObject in a named BigDB table, keyed by userid, using
 * DataManager's shared client.
 */
using PlayerIOClient;
using UnityEngine;

public class PlayerIODBManager {
	private static PlayerIODBManager instance = null;

	private PlayerIODBManager () { }

	public static PlayerIODBManager Instance {
		get {
			if (instance == null) {
				instance = new PlayerIODBManager ();
			}
			return instance;
		}
	}

	public void InsertData (string TableName, string userid, DatabaseObject obj) {
		DataManager.Instance.Client.BigDB.CreateObject(TableName, userid, obj, (result) => {
			// Runs once creation succeeds, then saves the returned object without a completion
			// callback.
			result.Save(null);
		});
	}
}
