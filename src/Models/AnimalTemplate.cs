/*
 * One entry of the Animals reference: the Paths prefab key of the animal.
 */
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models
{
	public class AnimalTemplate
	{
		public AnimalTemplate(JSONObject json)
		{
			AnimalPrefab = MyJsonHelper.GetStringField(json, "prefab", string.Empty);
		}

		public string AnimalPrefab { get; private set; }
	}
}
