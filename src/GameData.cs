/*
 * Parses the GameData text asset from Resources into typed tables on the first GetInstance call
 * and keeps that one instance afterwards. Load reads one hero node under "heroes" for each
 * PlayerData.TYPE value, with its list of levels. It keeps the "guns" node as raw JSON and turns
 * each number in "worlds" into that many empty stages.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game data table (Resources/GameData): heroes, guns and the worlds' stages, loaded once.
/// </summary>
public class GameData
{
    private static GameData instance;

    // Hero type name -> its constants and levels.
    public Dictionary<string, PlayerDataConstant> listChar = new Dictionary<string, PlayerDataConstant>();

    public List<WorldData> listWorld = new List<WorldData>();

    // Gun type name -> name, des, chargeTime, duration.
    public JSONNode listGun;

    public static GameData GetInstance()
    {
        if (instance == null)
        {
            instance = new GameData();
            instance.Load(JSON.Parse(Resources.Load<TextAsset>("GameData").text));
        }
        return instance;
    }

    void Load(JSONNode root)
    {
        foreach (PlayerData.TYPE type in System.Enum.GetValues(typeof(PlayerData.TYPE)))
        {
            JSONNode node = root["heroes"][type.ToString()];
            PlayerDataConstant hero = new PlayerDataConstant();
            hero.name = node["name"].Value;
            hero.maxUpgrade = node["maxUpgrade"].AsInt;
            // Enum.Parse throws when costType is neither a COST_TYPE name nor a number.
            hero.costType = (Constant.COST_TYPE)System.Enum.Parse(typeof(Constant.COST_TYPE), node["costType"].Value);
            hero.unlockCost = node["unlockCost"].AsInt;
            // Levels keep their file order; HeroDetail indexes this list by the saved upgrade
            // time, not by the "level" field.
            for (int i = 0; i < node["levels"].Count; i++)
            {
                JSONNode lv = node["levels"][i];
                PlayerLevelData data = new PlayerLevelData();
                data.level = lv["level"].AsInt;
                data.health = lv["health"].AsInt;
                data.moveSpeed = lv["moveSpeed"].AsFloat;
                data.fireRate = lv["fireRate"].AsFloat;
                data.upgradeCost = lv["upgradeCost"].AsInt;
                data.abilityType = lv["abilityType"].Value;
                data.abilityRate = lv["abilityRate"].AsFloat;
                hero.listLevel.Add(data);
            }
            listChar.Add(type.ToString(), hero);
        }

        listGun = root["guns"];

        // "worlds" holds the stage count of each world.
        for (int i = 0; i < root["worlds"].Count; i++)
        {
            WorldData world = new WorldData();
            // For example, "worlds": [8, 3] gives world 0 eight stages and world 1 three, each
            // with a new WaveMission.
            for (int j = 0; j < root["worlds"][i].AsInt; j++)
            {
                StageData stage = new StageData();
                stage.mainMission = new WaveMission();
                world.listStage.Add(stage);
            }
            listWorld.Add(world);
        }
    }
}
