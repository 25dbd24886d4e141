/*
 * Progress of one achievement: its Play Games id, the steps counted so far and whether it is unlocked.
 */
using System;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models
{
	public class Achievement
	{
		public AchievementType Type;
		public string Id;
		public int Progress;
		public bool Unlocked;

		public Achievement(AchievementType type, string id)
		{
			Type = type;
			Id = id;
		}

		public JSONObject GetSerializedJson()
		{
			var json = new JSONObject();
			json.AddField("Progress", Progress);
			json.AddField("Unlocked", Unlocked);
			return json;
		}

		// Прогресс не уменьшается: из двух записей берётся большая.
		public void Deserialize(JSONObject json)
		{
			Progress = Math.Max(Progress, MyJsonHelper.GetIntField(json, "Progress"));
			Unlocked = Unlocked || MyJsonHelper.GetBoolField(json, "Unlocked");
		}
	}
}
