// Stand-in for the game's server: its saved state (accounts and each account's role), kept in
// state.json in the data folder so that a second start finds the same accounts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class Store
    {
        public List<User> Users = new List<User>();
        // key: the account's user id
        public Dictionary<string, RoleData> Roles = new Dictionary<string, RoleData>();

        [System.Text.Json.Serialization.JsonIgnore]
        public string Folder;

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        private string FilePath { get { return Path.Combine(Folder, "state.json"); } }

        public static Store Open(string folder)
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "state.json");
            Store store;
            if (File.Exists(file))
                store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), Options);
            else
                store = new Store();
            store.Folder = folder;
            return store;
        }

        public void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(this, Options));
        }

        public User FindUser(string id)
        {
            return Users.Find(u => u._id == id);
        }

        public RoleData FindRole(string userId)
        {
            RoleData role;
            return Roles.TryGetValue(userId, out role) ? role : null;
        }
    }
}
