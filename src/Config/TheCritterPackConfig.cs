/*
 * Holds one on/off flag per creature and is stored as the mod's JSON config file. ModConfig loads
 * it, writes it back through the copy constructor and publishes each flag to the world config.
 */
using Vintagestory.API.Common;

namespace TheCrittersPackCore.Config
{
    internal class TheCritterPackConfig
    {
        /// <summary>
        /// Every flag starts true, so a freshly generated file enables all creatures.
        /// </summary>
        public bool Hedgehog = true;
        public bool Yak = true;
        public bool Duck = true;
        public bool Squirrel = true;
        public bool Woodlouse = true;
        public bool Crow = true;
        public bool Crab = true;
        public bool Robin = true;
        public bool Waxwing = true;
        public bool Snail = true;
        public bool Fieldmouse = true;
        public bool Housesparrow = true;
        public bool Chipmunk = true;
        public bool Brownowl = true;
        public bool Swans = true;

        public TheCritterPackConfig()
        {
        }

        /// <summary>
        /// Copies the flags one by one. A flag added to the class but not copied here stays true
        /// whenever ModConfig rewrites the file from a loaded config.
        /// </summary>
        public TheCritterPackConfig(TheCritterPackConfig previousConfig)
        {
            Hedgehog = previousConfig.Hedgehog;
            Yak = previousConfig.Yak;
            Duck = previousConfig.Duck;
            Squirrel = previousConfig.Squirrel;
            Woodlouse = previousConfig.Woodlouse;
            Crow = previousConfig.Crow;
            Crab = previousConfig.Crab;
            Robin = previousConfig.Robin;
            Waxwing = previousConfig.Waxwing;
            Snail = previousConfig.Snail;
            Fieldmouse = previousConfig.Fieldmouse;
            Housesparrow = previousConfig.Housesparrow;
            Chipmunk = previousConfig.Chipmunk;
            Brownowl = previousConfig.Brownowl;
            Swans = previousConfig.Swans;
        }
    }
}
