using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Vintagestory.API.Common;
using Vintagestory.API.Common.Entities;
using Vintagestory.API.MathTools;
using Xunit;

public class ModTests
{
    const string SnailItem = "thecritterpack:creature-snail-default";

    /// <summary>Starts the mod as the host does, with its settings in the folder given.</summary>
    static (CoreAPI Api, ModSystem[] Systems) StartMod(string folder, EnumAppSide side = EnumAppSide.Server)
    {
        var api = new CoreAPI(side, folder);
        return (api, api.StartModSystems(Assembly.Load("TheCrittersPackCore")));
    }

    [Theory]
    [InlineData(null, "")]
    [InlineData("{\"Brownowl\": false, \"Yak\": false}", "OwlEnabled YakEnabled")]
    [InlineData("{ broken", "")]
    public void SettingsAreRewrittenWholeAndPublishedThenReleased(string file, string disabled)
    {
        // The folder is new and empty, so the settings file exists only when the case writes one.
        string folder = Directory.CreateTempSubdirectory().FullName, path = Path.Combine(folder, "TheCritterPackConfig.json");
        if (file != null) File.WriteAllText(path, file);

        var (api, systems) = StartMod(folder);

        // Parsing succeeds only if starting the mod wrote valid JSON, even when the file was
        // missing or broken.
        var stored = JObject.Parse(File.ReadAllText(path));
        Assert.Equal(15, stored.Count);
        // The expected count is the number of words in disabled, e.g. "OwlEnabled YakEnabled"
        // gives 2 false fields.
        Assert.Equal(disabled.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length, stored.Properties().Count(field => !(bool)field.Value));
        Assert.Equal(15, api.World.Config.Count);
        // Contains does substring matching on the space-joined list of disabled keys.
        Assert.All(api.World.Config.Keys, key => Assert.Equal(!disabled.Contains(key), api.World.Config.GetBool(key)));

        // Single also asserts that the assembly holds exactly one ModSystem.
        ModSystem register = systems.Single();
        register.Dispose();
        // The private field is read by reflection and must be null after Dispose.
        Assert.Null(register.GetType().GetField("config", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(register));
    }

    /// <summary>Alice interacts with a snail at x = 3.5 made from the class the mod registered; returns the audit written.</summary>
    static (CoreAPI Api, EntityPlayer Alice, Entity Snail, string Audit) Interact(string owner, bool shift, EnumInteractMode mode,
        EnumAppSide side = EnumAppSide.Server, string claimOwner = null, int slots = 1)
    {
        var api = StartMod(Directory.CreateTempSubdirectory().FullName, side).Api;
        api.World.Items.Add(new Item(new AssetLocation(SnailItem)));
        // The claim spans blocks 0 to 9 on each axis, so it covers the snail's block (3, 0, 0).
        if (claimOwner != null) api.World.Claims.Add(new LandClaim(claimOwner, new BlockPos(0, 0, 0), new BlockPos(9, 9, 9)));
        var alice = api.Spawn(new EntityPlayer("alice", "Alice", slots), new Vec3d(0, 0, 0));
        alice.Controls.ShiftKey = shift;
        Entity snail = api.CreateEntity("EntitySnailPickup", new Vec3d(3.5, 0, 0));
        if (owner != null) snail.WatchedAttributes.SetString("ownerUid", owner);
        var console = new StringWriter();
        // SetOut is process-wide and is not restored afterwards.
        Console.SetOut(console);
        snail.OnInteract(alice, null, snail.Pos.XYZ, mode);
        return (api, alice, snail, console.ToString());
    }

    [Theory]
    [InlineData(null, true, EnumInteractMode.Interact, EnumAppSide.Server, null, true)]
    [InlineData("alice", true, EnumInteractMode.Interact, EnumAppSide.Server, "alice", true)]
    [InlineData("bob", true, EnumInteractMode.Interact, EnumAppSide.Server, null, false)]
    [InlineData(null, false, EnumInteractMode.Interact, EnumAppSide.Server, null, false)]
    [InlineData(null, true, EnumInteractMode.Attack, EnumAppSide.Server, null, false)]
    [InlineData(null, true, EnumInteractMode.Interact, EnumAppSide.Client, null, false)]
    [InlineData(null, true, EnumInteractMode.Interact, EnumAppSide.Server, "carol", false)]
    public void OnlyAnAllowedShiftInteractionTakesTheSnail(string owner, bool shift, EnumInteractMode mode, EnumAppSide side, string claimOwner, bool taken)
    {
        var (_, alice, snail, audit) = Interact(owner, shift, mode, side, claimOwner);

        Assert.Equal(!taken, snail.Alive);
        Assert.Equal(taken ? SnailItem : null, alice.Inventory[0].Itemstack?.Collectible.Code.Code);
        // AsBlockPos floors 3.5 to 3, so the audit names block (3, 0, 0).
        Assert.Equal(taken ? $"[Audit] Alice Took 1x{SnailItem} at {new BlockPos(3, 0, 0)}." : "", audit.Trim());
    }

    [Fact]
    public void WithAFullInventoryTheItemLiesAtTheSnail()
    {
        // With zero slots, TryGiveItemStack finds no free slot and returns false.
        var (api, _, snail, _) = Interact(null, true, EnumInteractMode.Interact, slots: 0);

        Assert.Equal(EnumDespawnReason.PickedUp, snail.DespawnReason);
        var (stack, pos) = Assert.Single(api.World.ItemEntities);
        // The stack lies at the exact hit position 3.5, not at the floored block.
        Assert.Equal((SnailItem, new Vec3d(3.5, 0, 0)), (stack.Collectible.Code.Code, pos));
    }
}
