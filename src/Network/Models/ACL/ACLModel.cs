/*
 * Models an access-control list as a set of policies, each a key with read and write flags, as in
 * the example object below. One constructor parses a key-to-JSONObject map and the other takes a
 * ready-made list. Serialize writes every policy back as an object with explicit read and write
 * values.
 */
using System.Collections.Generic;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Network.Models.ACL
{
    // {"*":{"read":true},"userId":{},"role:ADM":{"write":true}}
    public class ACL
    {
        public ACL(Dictionary<string, JSONObject> dict)
        {
            Policies = new List<AccesPolicy>();
            foreach (var kv in dict)
            {
                Policies.Add(new AccesPolicy(kv));
            }
        }

        /// <summary>
        /// Stores the given list reference itself, so later changes the caller makes to that list
        /// show up in Policies.
        /// </summary>
        public ACL(List<AccesPolicy> policies)
        {
            Policies = policies;
        }
        
        public List<AccesPolicy> Policies
        {
            get;
            private set;
        }

        public JSONObject Serialize()
        {
            // A null or empty policy list serializes to an empty JSONObject.
            if (Policies != null && Policies.Count > 0)
            {
                var jObject = new JSONObject();
                foreach (var accesPolicy in Policies)
                {
                    jObject.AddField(accesPolicy.Id, new JSONObject(new Dictionary<string, JSONObject>
                    {
                        { "read", new JSONObject(accesPolicy.Read) },
                        { "write", new JSONObject(accesPolicy.Write) }
                    }));
                }
                return jObject;
            }
            return new JSONObject();
        }
    }

    public class AccesPolicy
    {
        public AccesPolicy(KeyValuePair<string, JSONObject> rootKv)
        {
            Id = rootKv.Key;
            // false is the default passed for each flag, so an entry like "userId":{} reads as no
            // access.
            Read = MyJsonHelper.GetBoolField(rootKv.Value, "read", false);
            Write = MyJsonHelper.GetBoolField(rootKv.Value, "write", false);
        }

        public AccesPolicy(string id, bool read, bool write)
        {
            Id = id;
            Read = read;
            Write = write;
        }
        
        public string Id
        {
            get;
            private set;
        }

        public bool Read
        {
            get;
            private set;
        }

        public bool Write
        {
            get;
            private set;
        }
    }
}
