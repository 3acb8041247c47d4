/*
 * Mod system that reads the config in StartPre, which runs before Start. Start then registers
 * EntitySnailPickup under that name, and Dispose drops the ModConfig reference.
 */
using TheCrittersPackCore.Entities;
using Vintagestory.API.Common;

namespace TheCrittersPackCore.Utility
{
    internal class RegisterConfig : ModSystem
    {
        ModConfig config = new ModConfig();
        public override void StartPre(ICoreAPI api)
        {
            base.StartPre(api);
            config.ReadConfig(api);
        }
        public override void Start(ICoreAPI api)
        {
            base.Start(api);
            api.RegisterEntity("EntitySnailPickup", typeof(EntitySnailPickup));
        }
        public override void Dispose()
        {
            base.Dispose();
            config = null;
        }
    }
}
