/*
 * Loads the player's starting settings from the PlayerInitialData reference text, parsed as JSON.
 */
using System.Collections.Generic;
using Controllers;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models
{
    public class PlayerCommonParameters
    {
        public List<string> DefaultBlueprints;
        public float EnergyRecoverySpeed;
        public float EnergyRecoverySpeedOnBed;
        public float StartGameCycleTime;
        public int StartGameDay;
        public float CommonGameCycleTime;

        /// <summary>
        /// Reads default_learned_blueprints from the root and everything else from the
        /// common_parameters object. Those numeric keys are indexed directly, with no presence
        /// check. StartGameDay goes through MyJsonHelper.GetIntField with 118 as its third
        /// argument, and its key is not in the snake_case that the other keys use.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            var playerInitialData = gameManager.ReferencesManager.References["PlayerInitialData"];
            var jsonObject = new JSONObject(playerInitialData);

            DefaultBlueprints = MyJsonHelper.GetListStringField(jsonObject, "default_learned_blueprints");

            var commonParametersJsonObject = jsonObject["common_parameters"];

            EnergyRecoverySpeed = commonParametersJsonObject["energy_recovery_speed"].n;
            EnergyRecoverySpeedOnBed = commonParametersJsonObject["energy_recovery_speed_on_bed"].n;
            StartGameCycleTime = commonParametersJsonObject["start_game_cycle_time"].n;
            StartGameDay = MyJsonHelper.GetIntField(commonParametersJsonObject, "StartGameDay", 118);
            CommonGameCycleTime = commonParametersJsonObject["common_game_cycle_time"].n;
        }
    }
}
