// Does the game's part for a run of the mod: loads the mod's systems, starts them, prints the switches they
// publish, then lets players interact with snails, a line of standard input each:
// <player uid> <snail owner uid or -> <shift|click|attack>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;

var api = new CoreAPI(EnumAppSide.Server, args[0]);
int slots = int.Parse(args[1]);
api.World.Items.Add(new Item(new AssetLocation("thecritterpack:creature-snail-default")));

ModSystem[] systems = api.StartModSystems(Assembly.Load("TheCrittersPackCore"));
foreach (string key in api.World.Config.Keys)
{
    Console.WriteLine($"{key} = {api.World.Config.GetBool(key)}");
}

var players = new Dictionary<string, EntityPlayer>();
string line;
for (int number = 1; (line = Console.ReadLine()) != null; number++)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (!players.TryGetValue(words[0], out EntityPlayer player))
    {
        players[words[0]] = player = api.Spawn(new EntityPlayer(words[0], words[0], slots), new Vec3d(0, 0, 0));
    }
    Entity snail = api.CreateEntity("EntitySnailPickup", new Vec3d(number, 0, 0));
    if (words[1] != "-")
    {
        snail.WatchedAttributes.SetString("ownerUid", words[1]);
    }
    player.Controls.ShiftKey = words[2] == "shift";
    snail.OnInteract(player, null, snail.Pos.XYZ, words[2] == "attack" ? EnumInteractMode.Attack : EnumInteractMode.Interact);
    Console.WriteLine($"snail {number} at {snail.Pos.AsBlockPos}: {(snail.Alive ? "alive" : "gone")}; {player.GetName()} has filled {player.Inventory.Count(slot => slot.Itemstack != null)} of {slots} slots");
    foreach (var (stack, pos) in api.World.ItemEntities)
    {
        Console.WriteLine($"  lying in the world: {stack.Collectible.Code} at {pos}");
    }
}
Array.ForEach(systems, system => system.Dispose());
