/*
 * Reads the optional "TestConfiguration" reference once Initialize is called: its
 * "enable_test_configuration" flag sets Enabled, and only when that flag is true is "items_to_add"
 * converted into a name-to-count map.
 */
namespace Controllers
{
    using System.Collections.Generic;
    using ThirdParty.JSON;
    using WorkWithFiles;

    public class GameTestingManager
    {
        private GameManager _gameManager;

        public bool Enabled { get; private set; }

        public Dictionary<string, int> ItemsToAdd { get; private set; } 

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            LoadConfig();
        }

        private JSONObject _configuration;

        private void LoadConfig()
        {
            // When the reference is absent, Enabled stays false and ItemsToAdd stays null, so
            // callers should check Enabled first.
            if (_gameManager.ReferencesManager.References.ContainsKey("TestConfiguration"))
            {
                var testConfig = _gameManager.ReferencesManager.References["TestConfiguration"];
                _configuration = new JSONObject(testConfig);
                Enabled = _configuration.GetField("enable_test_configuration").b;

                if (Enabled)
                {
                    ItemsToAdd = MyJsonHelper.ConvertToDictStringInt(_configuration["items_to_add"]);
                }
            }
        }
    }
}
