/*
 * Lets the owning player, or any player when no owner is recorded, pick the snail up by
 * interacting while holding shift on the server, which removes the entity. Every other
 * interaction, and any that fails a check, goes to the normal EntityAgent handling.
 */
using Vintagestory.API.Common;
using Vintagestory.API.Common.Entities;
using Vintagestory.API.MathTools;
using Vintagestory.API.Datastructures;

namespace TheCrittersPackCore.Entities
{
    public class EntitySnailPickup : EntityAgent
    {
        public override void OnInteract(EntityAgent byEntity, ItemSlot slot, Vec3d hitPosition, EnumInteractMode mode)
        {
            // The player needs use access to the land claim at the snail's position, and only
            // non-attack interactions on the server pass.
            if (Api.World.Claims.TryAccess((byEntity as EntityPlayer).Player, Pos.AsBlockPos, EnumBlockAccessFlags.Use) && Alive && World.Side != EnumAppSide.Client && mode != EnumInteractMode.Attack)
            {
                string ownerUid = WatchedAttributes.GetString("ownerUid");
                string uid = (byEntity as EntityPlayer)?.PlayerUID;
                if (uid != null)
                {
                    // A null or empty owner uid counts as unowned, so anyone may pick it up.
                    if (ownerUid == null || ownerUid == "" || ownerUid == uid)
                    {
                        if (byEntity.Controls.ShiftKey)
                        {
                            ItemStack item = new(byEntity.World.GetItem(new AssetLocation("thecritterpack:creature-snail-default")));
                            if (!byEntity.TryGiveItemStack(item))
                            {
                                // When the inventory can't take the stack, it drops at the
                                // entity's server position instead.
                                byEntity.World.SpawnItemEntity(item, ServerPos.XYZ);
                            }
                            byEntity.World.Logger.Audit("{0} Took 1x{1} at {2}.", byEntity.GetName(), item.Collectible.Code, ServerPos.AsBlockPos);
                            Die(EnumDespawnReason.PickedUp);
                            // Returning skips the base handling, because the entity has already
                            // been removed.
                            return;
                        }
                    }
                }
            }
            base.OnInteract(byEntity, slot, hitPosition, mode);
        }
    }
}
