// Stand-in for the Player.IO client: BigDB tables kept in one JSON file (PLAYERIO_BIGDB, or BigDB.json
// beside the data), and a multiplayer connection that prints what it sends: no game server runs here.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace PlayerIOClient
{
    public delegate void Callback();
    public delegate void Callback<T>(T value);

    public class PlayerIOError : Exception
    {
        public PlayerIOError(string message) : base(message) { }
    }

    public static class PlayerIO
    {
        /// <summary>
        /// Always succeeds at once with authArgs["userId"] as the connect id, ignoring the game id;
        /// Player.IO authenticates against its servers and can fail.
        /// </summary>
        public static void Authenticate(string gameId, string connectionId, Dictionary<string, string> authArgs,
            string[] playerInsightSegments, Callback<Client> success, Callback<PlayerIOError> error) =>
            success(new Client { ConnectUserId = authArgs["userId"] });
    }

    public class Client
    {
        public string ConnectUserId;
        public BigDB BigDB = new BigDB();
        public Multiplayer Multiplayer = new Multiplayer();
    }

    public class BigDB
    {
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERIO_BIGDB") ?? Application.dataPath + "/BigDB.json";

        // Gives the table and the whole file, or reports the table unknown and gives null.
        static JObject Open(string table, Callback<PlayerIOError> error, out JObject db)
        {
            db = JObject.Parse(File.ReadAllText(FilePath));
            var rows = db[table] as JObject;
            if (rows == null) error?.Invoke(new PlayerIOError("Unknown table " + table));
            return rows;
        }

        static bool Change(string table, Callback<PlayerIOError> error, Action<JObject> change)
        {
            var rows = Open(table, error, out var db);
            if (rows == null) return false;
            change(rows);
            File.WriteAllText(FilePath, db.ToString());
            return true;
        }

        public void Load(string table, string key, Callback<DatabaseObject> success, Callback<PlayerIOError> error)
        {
            var rows = Open(table, error, out _);
            if (rows != null) success(rows[key] is JObject row ? new DatabaseObject(table, key, row) : null);
        }

        public void CreateObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> success,
            Callback<PlayerIOError> error = null)
        {
            if (Change(table, error, rows => rows[key] = obj.row)) success(new DatabaseObject(table, key, obj.row));
        }

        public void DeleteKeys(string table, string[] keys, Callback success, Callback<PlayerIOError> error)
        {
            if (Change(table, error, rows => Array.ForEach(keys, key => rows.Remove(key)))) success();
        }

        internal static void Save(DatabaseObject obj) => Change(obj.table, null, rows => rows[obj.key] = obj.row);
    }

    public class DatabaseObject
    {
        internal readonly string table, key;
        internal readonly JObject row;

        public DatabaseObject() : this(null, null, new JObject()) { }

        internal DatabaseObject(string table, string key, JObject row)
        {
            this.table = table;
            this.key = key;
            this.row = row;
        }

        public DatabaseObject Set(string property, object value)
        {
            row[property] = JToken.FromObject(value);
            return this;
        }

        public int GetInt(string property) => row.Value<int>(property);
        public bool GetBool(string property) => row.Value<bool>(property);
        public string GetString(string property) => row.Value<string>(property);
        public DateTime GetDateTime(string property) => row.Value<DateTime>(property);

        public void Save(Callback success)
        {
            BigDB.Save(this);
            success?.Invoke();
        }
    }

    public class Multiplayer
    {
        /// <summary>
        /// Always succeeds synchronously with a new Connection; Player.IO reaches a game server and
        /// can report errors.
        /// </summary>
        public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData,
            Dictionary<string, string> joinData, Callback<Connection> success, Callback<PlayerIOError> error) =>
            success(new Connection());
    }

    public class Connection
    {
        /// <summary>
        /// Only prints the message; nothing reaches a server.
        /// </summary>
        public void Send(string type, params object[] args) => Console.WriteLine(type + " " + string.Join(" ", args));
    }
}
