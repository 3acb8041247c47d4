// Stand-in for the game's API (the game, the host that loads the mod, is not available here and is not
// rebuilt): only the members the mod calls, doing the host's work they rely on, and what the host drives them with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Vintagestory.API.Common.Entities;
using Vintagestory.API.Datastructures;
using Vintagestory.API.MathTools;

namespace Vintagestory.API.Datastructures
{
    /// <summary>A plain key/value tree: the world config and an entity's watched attributes.</summary>
    public class TreeAttribute : Dictionary<string, object>
    {
        public void SetBool(string key, bool value) => this[key] = value;
        public bool GetBool(string key) => TryGetValue(key, out var value) && (bool)value;
        public void SetString(string key, string value) => this[key] = value;
        public string GetString(string key) => TryGetValue(key, out var value) ? (string)value : null;
    }
}

namespace Vintagestory.API.MathTools
{
    public record Vec3d(double X, double Y, double Z);
    public record BlockPos(int X, int Y, int Z);
}

namespace Vintagestory.API.Common.Entities
{
    public enum EnumDespawnReason { Death, PickedUp }

    public record EntityPos(Vec3d XYZ)
    {
        public BlockPos AsBlockPos => new((int)Math.Floor(XYZ.X), (int)Math.Floor(XYZ.Y), (int)Math.Floor(XYZ.Z));
    }
}

namespace Vintagestory.API.Common
{
    public enum EnumAppSide { Server, Client }
    public enum EnumInteractMode { Interact, Attack }
    public enum EnumBlockAccessFlags { Use }

    public abstract class ModSystem
    {
        public virtual void StartPre(ICoreAPI api) { }
        public virtual void Start(ICoreAPI api) { }
        public virtual void Dispose() { }
    }

    public interface ICoreAPI
    {
        WorldAccessor World { get; }
        T LoadModConfig<T>(string filename);
        void StoreModConfig<T>(T data, string filename);
        void RegisterEntity(string className, Type entity);
    }

    /// <summary>The host's API for one world, whose mod configs live in one folder.</summary>
    public class CoreAPI(EnumAppSide side, string modConfigFolder) : ICoreAPI
    {
        public WorldAccessor World { get; } = new(side);
        public Dictionary<string, Type> EntityClasses { get; } = new();

        /// <summary>Null when the file does not exist; unreadable JSON throws.</summary>
        public T LoadModConfig<T>(string filename)
        {
            string path = Path.Combine(modConfigFolder, filename);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default;
        }

        public void StoreModConfig<T>(T data, string filename)
        {
            Directory.CreateDirectory(modConfigFolder);
            File.WriteAllText(Path.Combine(modConfigFolder, filename), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        public void RegisterEntity(string className, Type entity) => EntityClasses[className] = entity;

        /// <summary>As the host loads a mod: creates each ModSystem of its assembly (they may be internal), then
        /// calls StartPre on each, then Start.</summary>
        public ModSystem[] StartModSystems(Assembly mod)
        {
            var systems = mod.GetTypes().Where(type => type.IsSubclassOf(typeof(ModSystem)))
                .Select(type => (ModSystem)Activator.CreateInstance(type, true)).ToArray();
            Array.ForEach(systems, system => system.StartPre(this));
            Array.ForEach(systems, system => system.Start(this));
            return systems;
        }

        /// <summary>Creates an entity of a registered class, as the host does for the entity assets.</summary>
        public Entity CreateEntity(string className, Vec3d pos) => Spawn((Entity)Activator.CreateInstance(EntityClasses[className]), pos);

        public E Spawn<E>(E entity, Vec3d pos) where E : Entity
        {
            entity.Api = this;
            entity.Pos = entity.ServerPos = new EntityPos(pos);
            return entity;
        }
    }

    public class WorldAccessor(EnumAppSide side)
    {
        public EnumAppSide Side => side;
        public TreeAttribute Config { get; } = new();
        public LandClaims Claims { get; } = new();
        public Logger Logger { get; } = new();
        /// <summary>The items the host registered from the content's item assets.</summary>
        public List<Item> Items { get; } = new();
        /// <summary>Item stacks lying in the world.</summary>
        public List<(ItemStack Stack, Vec3d Pos)> ItemEntities { get; } = new();

        public Item GetItem(AssetLocation code) => Items.Find(item => item.Code == code);
        public void SpawnItemEntity(ItemStack stack, Vec3d pos) => ItemEntities.Add((stack, pos));
    }

    public class Logger
    {
        public void Audit(string format, params object[] args) => Console.WriteLine("[Audit] " + string.Format(format, args));
    }

    public record LandClaim(string OwnerUid, BlockPos Start, BlockPos End);

    public class LandClaims : List<LandClaim>
    {
        /// <summary>Refuses a player inside a claim held by someone else, and allows everywhere else.</summary>
        public bool TryAccess(IPlayer player, BlockPos pos, EnumBlockAccessFlags accessFlag) => !this.Any(claim => claim.OwnerUid != player.PlayerUID
            && pos.X >= claim.Start.X && pos.X <= claim.End.X && pos.Y >= claim.Start.Y && pos.Y <= claim.End.Y && pos.Z >= claim.Start.Z && pos.Z <= claim.End.Z);
    }

    public record AssetLocation(string Code)
    {
        public override string ToString() => Code;
    }

    public record Item(AssetLocation Code);

    public record ItemStack(Item Collectible);

    public class ItemSlot
    {
        public ItemStack Itemstack { get; set; }
    }

    public interface IPlayer
    {
        string PlayerUID { get; }
    }

    public class EntityControls
    {
        public bool ShiftKey { get; set; }
    }

    public class Entity
    {
        public ICoreAPI Api { get; set; }
        public WorldAccessor World => Api.World;
        public EntityPos Pos { get; set; }
        public EntityPos ServerPos { get; set; }
        public EnumDespawnReason? DespawnReason { get; private set; }
        public bool Alive => DespawnReason == null;
        public TreeAttribute WatchedAttributes { get; } = new();

        public virtual string GetName() => GetType().Name;
        public virtual void Die(EnumDespawnReason reason) => DespawnReason = reason;
        /// <summary>The normal interaction: nothing happens in the stand-in.</summary>
        public virtual void OnInteract(EntityAgent byEntity, ItemSlot slot, Vec3d hitPosition, EnumInteractMode mode) { }
    }

    public class EntityAgent : Entity
    {
        public EntityControls Controls { get; } = new();
        public virtual bool TryGiveItemStack(ItemStack stack) => false;
    }

    public class EntityPlayer(string playerUid, string playerName, int slots) : EntityAgent, IPlayer
    {
        public string PlayerUID => playerUid;
        public IPlayer Player => this;
        public ItemSlot[] Inventory { get; } = Enumerable.Range(0, slots).Select(_ => new ItemSlot()).ToArray();

        public override string GetName() => playerName;

        /// <summary>Puts the stack into a free slot, or returns false when none is free.</summary>
        public override bool TryGiveItemStack(ItemStack stack)
        {
            ItemSlot slot = Array.Find(Inventory, s => s.Itemstack == null);
            if (slot != null) slot.Itemstack = stack;
            return slot != null;
        }
    }
}
