/*
 * These tests exercise the guns by running scene 1 through Play, feeding it input steps and then
 * reading each gun's ItemSO and the live "Bullet" objects. Within a test, every step continues the
 * same running scene. Each assertion therefore depends on the ammo, cooldowns and selected slot
 * that earlier steps left behind.
 */
using UnityEngine;
using Xunit;

public class GunTests
{
    private static readonly string[] Guns = { "Pistol", "Shotgun", "Sniper", "Rocket Launcher", "Lazer Beam" };

    /// <summary>
    /// The ItemSO is read through the Items component on the named gun object, so assertions see
    /// the asset that firing and reloading change.
    /// </summary>
    private static ItemSO Item(string gun) => Play.Get<Items>(gun).itemScriptableObject;

    [Fact]
    public void FiresBulletsAlongTheCameraForOneRoundEach()
    {
        Play.Run(1, "", "look 150 0", "Mouse0");
        Assert.Equal(1, Play.Count("Bullet"));
        Assert.Equal(9, Item("Pistol").Ammo);
        // The earlier "look 150 0" turned the player 90° right, so a bullet at speed 100 travels
        // along +x; the check is to 2 decimal places.
        Assert.Equal(100, Play.All("Bullet")[0].GetComponent<Rigidbody>().velocity.x, 2);

        // Fifteen pellets for one round.
        Play.Steps("Alpha2", "Mouse0");
        // One pistol bullet plus fifteen shotgun pellets makes 16, and the shotgun's ammo falls
        // from 5 to 4.
        Assert.Equal(16, Play.Count("Bullet"));
        Assert.Equal(4, Item("Shotgun").Ammo);
    }

    [Fact]
    public void AnEmptyClipFiresNothing()
    {
        // The launcher holds 2 rounds with a 2 s cooldown, so two presses 2.1 s apart empty it.
        Play.Run(1, "", "Alpha4", "Mouse0", "2.1", "Mouse0", "2.1");
        Assert.Equal(0, Item("Rocket Launcher").Ammo);
        // A press on the empty clip prints no "Heyyy" and leaves the ammo at 0.
        Assert.DoesNotContain("Heyyy", Play.Steps("Mouse0"));
        Assert.Equal(0, Item("Rocket Launcher").Ammo);
    }

    [Fact]
    public void CooldownAndAutomaticDecideWhenAGunFires()
    {
        // The pistol waits 0.3 s and fires once a press, even when held.
        Play.Run(1, "", "Mouse0", "", "Mouse0");
        // The second press comes two frames later, inside the 0.3 s cooldown, so only the first
        // shot counts: 10 to 9.
        Assert.Equal(9, Item("Pistol").Ammo);
        // Holding for 0.5 s after the cooldown fires just once, because the pistol is not
        // automatic: 9 to 8.
        Play.Steps("0.3", "Mouse0 0.5");
        Assert.Equal(8, Item("Pistol").Ammo);

        // The lazer fires while held, every third frame at a 0.05 s cooldown.
        Play.Steps("Alpha5", "Mouse0 0.6");
        // A frame is 0.02 s, so a shot every third frame is one per 0.06 s, and 0.6 s held gives
        // 10 shots: 100 to 90.
        Assert.Equal(90, Item("Lazer Beam").Ammo);
    }

    [Fact]
    public void SwitchingSetsEachGunsStatsAndReloadRefillsIt()
    {
        // Rows follow the Guns order. Columns 0 to 5 are compared with the ItemSO fields below,
        // and column 6 is the ammo expected after a reload, which for the sniper is 1 rather than
        // its maximum of 5.
        float[,] stats =
        {
            // cooldown, ammo, range, max ammo, reload speed, damage, refill
            { 0.3f, 10, 100, 10, 2, 5, 10 },
            { 1.75f, 5, 40, 5, 2, 5, 5 },
            { 3, 5, 100, 5, 3, 70, 1 },
            { 2, 2, 200, 2, 4, 40, 2 },
            { 0.05f, 100, 100, 100, 10, 1, 100 }
        };
        Play.Run(1, "");
        for (int slot = 0; slot < Guns.Length; slot++)
        {
            Play.Steps("", "Alpha" + (slot + 1));
            for (int other = 0; other < Guns.Length; other++)
            {
                // Only the selected gun's object is active.
                Assert.Equal(other == slot, Scenes.Objects[Guns[other]].activeSelf);
            }
            ItemSO item = Item(Guns[slot]);
            Assert.Equal(new[] { stats[slot, 0], stats[slot, 1], stats[slot, 2], stats[slot, 3], stats[slot, 4], stats[slot, 5] },
                new[] { item.cooldown, item.Ammo, item.BulletRange, item.MaxAmmo, item.reloadSpeed, item.Damage });

            // One shot, then Q starts a reload. Just before reloadSpeed has passed, ammo is still
            // one short. Another 0.2 s later the reload is finished and the ammo is refilled.
            Play.Steps("Mouse0", "");
            Assert.EndsWith(" RELOADING", Play.Steps("Q").Trim());
            Play.Steps((stats[slot, 4] - 0.1f).ToString());
            Assert.Equal(stats[slot, 1] - 1, item.Ammo);
            Assert.DoesNotContain("RELOADING", Play.Steps("0.2"));
            Assert.Equal(stats[slot, 6], item.Ammo);
        }
    }

    [Fact]
    public void SlotsPastFourAreLeftAsTheyAre()
    {
        Play.Run(1, "", "");
        PlayerInventory inventory = Play.Get<PlayerInventory>("Player");
        ItemSO extra = ScriptableObject.CreateInstance<ItemSO>();
        extra.Ammo = 3;
        inventory.ItemSO_Ref.Add(extra);
        // With selectedItem at 5, UpdateGunValues and Reload must leave the appended asset
        // untouched: ammo stays 3 and damage keeps its default of 0.
        inventory.selectedItem = 5;
        DefaultGunValues values = Play.Get<DefaultGunValues>("Pistol");
        values.UpdateGunValues(false);
        values.Reload();
        Assert.Equal(3, extra.Ammo);
        Assert.Equal(0, extra.Damage);
    }

    [Fact]
    public void SwitchingMidReloadCancelsTheRefill()
    {
        // Q starts the pistol's reload, 1 s passes, and switching to the shotgun cancels it, so
        // the shotgun can fire at once.
        Play.Run(1, "", "Q", "1", "Alpha2");
        Assert.DoesNotContain("RELOADING", Play.Steps("Mouse0"));
        // The pistol's reload would have refilled the selected gun after 2 s.
        Play.Steps("2");
        // The shotgun's one shot is not refilled when the pistol's 2 s reload time has passed: it
        // stays at 4.
        Assert.Equal(4, Item("Shotgun").Ammo);
        // Back on the pistol, nothing is reloading.
        Assert.DoesNotContain("RELOADING", Play.Steps("", "Alpha1"));
    }

    [Fact]
    public void HudShowsHealthAmmoGunAndLoadsTheDeathScreenAtZero()
    {
        string output = Play.Run(1, "", "Alpha3");
        // The HUD line shows health 1 and the sniper's 5 rounds. Trailing newlines are trimmed
        // before matching.
        Assert.EndsWith("hud=HEALTH : 1  | AMMO : 5  | EQUIPPED GUN: Sniper ", output.TrimEnd('\r', '\n'));
        Play.Get<Health>("Player").health = 0;
        // Health 0 makes the next frame load scene 2.
        Assert.Contains("scene=2", Play.Steps(""));
    }

    [Fact]
    public void BulletsDamageEntitiesUntilTheyAreDestroyed()
    {
        Play.Run(1, "", "look 150 0", "Mouse0");
        // The first line printed 0.3 s after the first hit is 5.
        Assert.Equal("5", Play.Steps("0.3").Trim().Split('\n')[0].Trim());
        string output = Play.Steps("Mouse0", "0.3");
        // A second hit prints 0 and then the next line.
        Assert.Contains("0\n??", output.Replace("\r", ""));
        // Unity's == reports a destroyed object as null.
        Assert.True(Scenes.Objects["Target"] == null);
    }

    [Fact]
    public void BulletsAreRemovedPastTheirRangeAndOnTheirLayers()
    {
        // With range 100 at speed 100, a bullet still exists after 0.9 s and is gone by 1.1 s.
        Play.Run(1, "", "Mouse0", "0.9");
        Assert.Equal(1, Play.Count("Bullet"));
        Play.Steps("0.2");
        Assert.Equal(0, Play.Count("Bullet"));

        // Straight down into the ground.
        Play.Steps("look 0 -1000", "Mouse0");
        Assert.Equal(1, Play.Count("Bullet"));
        // A bullet fired straight into the ground is removed within one frame.
        Play.Steps("");
        Assert.Equal(0, Play.Count("Bullet"));
    }

}
