/*
 * Loads TheCritterPackConfig.json, writing a fresh default file when nothing loads or reading
 * throws, and otherwise writing the loaded values back. It then copies each flag into the world
 * config as a bool, so that other code can check which creatures are enabled.
 */
using TheCrittersPackCore.Config;
using Vintagestory.API.Common;

namespace TheCrittersPackCore.Utility
{
    internal class ModConfig
    {

        private TheCritterPackConfig config;
        public void ReadConfig(ICoreAPI api)
        {
            try
            {
                // A null result means no file was loaded, so defaults are stored and then read
                // back.
                config = LoadConfig(api);
                if (config == null)
                {
                    GenerateConfig(api);
                    config = LoadConfig(api);
                } else
                {
                    // Saving a copy of the loaded values rewrites the file in the current class
                    // layout while keeping the player's choices.
                    GenerateConfig(api, config);
                }
            } catch
            {
                GenerateConfig(api);
                config = LoadConfig(api);
            }
            // Key names are fixed strings. Brownowl is published as OwlEnabled and Swans as
            // SwanEnabled, rather than under their field names.
            api.World.Config.SetBool("HedgehogEnabled", config.Hedgehog);
            api.World.Config.SetBool("DuckEnabled", config.Duck);
            api.World.Config.SetBool("YakEnabled", config.Yak);
            api.World.Config.SetBool("SquirrelEnabled", config.Squirrel);
            api.World.Config.SetBool("CrabEnabled", config.Crab);
            api.World.Config.SetBool("CrowEnabled", config.Crow);
            api.World.Config.SetBool("RobinEnabled", config.Robin);
            api.World.Config.SetBool("WoodlouseEnabled", config.Woodlouse);
            api.World.Config.SetBool("WaxwingEnabled", config.Waxwing);
            api.World.Config.SetBool("SnailEnabled", config.Snail);
            api.World.Config.SetBool("FieldmouseEnabled", config.Fieldmouse);
            api.World.Config.SetBool("HousesparrowEnabled", config.Housesparrow);
            api.World.Config.SetBool("ChipmunkEnabled", config.Chipmunk);
            api.World.Config.SetBool("OwlEnabled", config.Brownowl);
            api.World.Config.SetBool("SwanEnabled", config.Swans);
        }

        private TheCritterPackConfig LoadConfig(ICoreAPI api)
        {
            return api.LoadModConfig<TheCritterPackConfig>("TheCritterPackConfig.json");
        }
        private void GenerateConfig(ICoreAPI api)
        {
            api.StoreModConfig<TheCritterPackConfig>(new TheCritterPackConfig(), "TheCritterPackConfig.json");
        }
        private void GenerateConfig(ICoreAPI api, TheCritterPackConfig previousConfig)
        {
            api.StoreModConfig<TheCritterPackConfig>(new TheCritterPackConfig(previousConfig), "TheCritterPackConfig.json");
        }
    }
}
