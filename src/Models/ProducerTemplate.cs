/*
 * Holds one resource producer's settings, read once from a JSON config. These are a range per
 * resource name, a product size range, whether the producer destroys itself when empty and a
 * default prefab name. Resources and ProductSize can't be changed from outside after construction.
 */
using System.Collections.Generic;
using UnityEngine;
using ThirdParty.JSON;
using WorkWithFiles;
using Models.Base;

namespace Models
{
	public class ProducerTemplate
	{
	    public ProducerTemplate(JSONObject json)
	    {
	        Resources = MyJsonHelper.GetDictStringRange(json["resources"]);
            ProductSize = MyJsonHelper.GetRange(json["product_size"], 0);
		    SelfDestroyWhenEmpty = MyJsonHelper.GetBoolField(json, "destroy_when_empty", false);
		    DefaultPrefab = MyJsonHelper.GetStringField(json, "prefab", string.Empty);
	    }

        public Dictionary<string, Range> Resources { get; private set; }

	    public Range ProductSize { get; private set; }

        public bool SelfDestroyWhenEmpty { get; set; }

        public string DefaultPrefab { get; set; }
	}
}
