/*
 * Tracks the stages of loading reference data, from fetching its info through file load and write,
 * and names each reference data set.
 */
namespace Controllers.GameReferences
{
	public enum RefLoadStatus
	{
		None,
		Abort,

		LoadingRefsInfo,
		RefsInfoReady,

		RefsFileLoading,
		RefsFileLoaded,

		RefsLoadFailed,

		RefsFileWritten,
		RefsLoaded
	}

	public enum ReferencesNames
	{
		Quests,
		Paths,
		MoneyShop,
		Items,
		PlayerInitialData,
		TestConfiguration,
		ProducerTemplates,
		PlantsData,
		GameSettingsPresets,
		SaveGameTest,
		GameWorldTimeData,
		DailyBonus,
		Animals
	}
}
