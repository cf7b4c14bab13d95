/*
 * Starts battles and checks the zombies WaveControl creates under zombiePanel. It compares their
 * ZombieData values with the Actors table and the player level, checks ZombieBody labels on joints
 * and how ZombieControl.Hurt reaches head or body, and tests the head-shot burst, hit numbers and
 * zones. Battle boots at a level, presses play and on level 1 continues the teaching panel before
 * collecting every SZombie. Helpers find a zombie by prefab name or a descendant transform by
 * name.
 */
using System.Linq;
using Assets;
using LitJson;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The zombie's parts as WaveControl builds them in a battle: ZombieData, ZombieBody, ZombieControl,
/// HeadShotControl, HurtImage and the invincible and speed-up zones.
/// </summary>
public class ZombiePartsTests
{
    const string Spine = "SA_Character/Hips_jnt/Spine_jnt/Spine_jnt 1";

    /// <summary>Starts a battle at the level and runs until its waves are made.</summary>
    static SZombie[] Battle(int level)
    {
        // Level 1 uses the default save; any other level is written to GameDataManager.Level
        // before the game starts.
        if (level == 1)
            GameHost.Boot();
        else
            GameHost.BootWith(d => d.Level = level);
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 3");
        if (level == 1)
            GameHost.Exec("send GameCamera/Canvas/Teaching ClickContinue 3", "send GameCamera/Canvas/Teaching ClickContinue 4", "wait 1.2");
        return GameHost.Find("zombiePanel").GetComponentsInChildren<SZombie>();
    }

    static SZombie Named(SZombie[] all, string prefab)
    {
        // First throws if no zombie carries that prefab name.
        return all.First(z => z.name == "SA_Zombie_" + prefab + "(Clone)");
    }

    static Transform Under(Transform t, string name)
    {
        // Depth-first search: each child is checked, then its whole subtree, before the next
        // child. Returns null when nothing matches.
        foreach (Transform c in t)
        {
            Transform found = c.name == name ? c : Under(c, name);
            if (found != null)
                return found;
        }
        return null;
    }

    [Fact]
    public void WaveZombiesGetLevelHpAndTheirHeadsRegister()
    {
        SZombie[] all = Battle(3);
        JsonData actors = JsonMapper.ToObject(((TextAsset)Resources.Load("datas/Actors")).text);
        // Level 3 makes eight zombies, including at least one flyer and one bomb type.
        Assert.Equal(8, all.Length);
        Assert.Contains(all, z => z is SZombieFly);
        Assert.Contains(all, z => z is SZombieBomb);
        foreach (SZombie z in all)
        {
            ZombieData d = z.GetComponent<ZombieData>();
            JsonData a = actors[d.ZombieId];
            // Level 3: HP times 3, the "30" boss HP times 3 over 6; head HP is not scaled.
            Assert.Equal(d.ZombieId == "1030" ? 600 : (int)a["HP"] * 3, d.Hp);
            Assert.Equal(d.Hp, d.MaxHp);
            Assert.Equal((int)a["HeadHP"], d.HeadHp);
            // Speed is randomised between 1.3 and 2.2 times the table speed.
            Assert.InRange(d.Speed, (double)a["Speed"] * 1.3, (double)a["Speed"] * 2.2);
            Assert.Equal(d.Name == "SA_Zombie_Shopkeeper" ? "店员丧尸" : null, d.NameCN);

            Assert.Equal("胸", z.transform.Find(Spine).GetComponent<ZombieBody>().partNameCN());
            // GetMuscle(true) is the head joint Head_jnt, which links back to its zombie through
            // Parent.
            Assert.Equal("头", z.GetMuscle(true).GetComponent<ZombieBody>().partNameCN());
            Assert.Equal("Head_jnt", z.GetMuscle(true).name);
            Assert.Same(z, z.GetMuscle(true).Parent);

            // ZombieControl routes a hit to whichever kind registered.
            z.GetComponent<ZombieControl>().Hurt(5, z.GetMuscle(true));
            // A 5-point head hit comes off HeadHp, not Hp.
            Assert.Equal((int)a["HeadHP"] - 5, d.HeadHp);
        }

        // Joints the prefab would carry ZombieBody on: listed names get a label, others none.
        Transform hips = all[0].transform.Find("SA_Character/Hips_jnt");
        hips.GetComponent<ZombieBody>();
        hips.Find("Spine_jnt").GetComponent<ZombieBody>();
        hips.Find("UpperLeg_Right_jnt/LowerLeg_Right_jnt/Foot_Right_jnt").GetComponent<ZombieBody>();
        Host.Frame();
        Assert.Equal("腰", hips.GetComponent<ZombieBody>().partNameCN());
        Assert.Null(hips.Find("Spine_jnt").GetComponent<ZombieBody>().partNameCN());
        Assert.Equal("右脚", hips.Find("UpperLeg_Right_jnt/LowerLeg_Right_jnt/Foot_Right_jnt").GetComponent<ZombieBody>().partNameCN());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HpRulesForSmallAndThirtyIdsAndSpeedMultipliers()
    {
        ZombieData d = Battle(2)[0].GetComponent<ZombieData>();
        GameDataManager g = GameDataManager.Instance;
        // "30" ids: HP * level / 6 below level 5, / 3 from 5.
        g.Level = 4;
        d.InitZombieDataById("1030");
        // Level 4 gives 1200 * 4 / 6 = 800; level 5 gives 1200 * 5 / 3 = 2000.
        Assert.Equal(1200 * 4 / 6, d.Hp);
        g.Level = 5;
        d.InitZombieDataById("1030");
        Assert.Equal(1200 * 5 / 3, d.Hp);
        Assert.Equal(d.Hp, d.MaxHp);
        // Without "_small" in the name, speed is 1.3 to 2.2 times the table's 0.8.
        Assert.InRange(d.Speed, 0.8 * 1.3, 0.8 * 2.2);

        // "_small" in the object's name: HP * level / 2, before the "30" rule, and a slower walk.
        d.name = "SA_Zombie_Soldier_small(Clone)";
        // With "_small" in the name, level-5 HP is 1200 * 5 / 2 = 3000, and speed falls to 0.9 to
        // 1.3 times 0.8.
        d.InitZombieDataById("1030");
        Assert.Equal(1200 * 5 / 2, d.Hp);
        Assert.InRange(d.Speed, 0.8 * 0.9, 0.8 * 1.3);
        g.Level = 3;
        d.InitZombieDataById("1001");
        // Under the same name, 1001 at level 3 gets 150 HP, while HeadHp stays at 40.
        Assert.Equal(150, d.Hp);
        Assert.Equal(40, d.HeadHp);

        // Actor type 3 moves at double speed.
        double speed = d.Speed;
        d.SetActorType(3);
        Assert.Equal(speed * 2, d.Speed);
    }

    [Fact]
    public void FlyerDropsToTheGroundThenRuns()
    {
        SZombie[] all = Battle(3);
        // Picks the Wave1 flyer. Its parent is the holder that moves, and the holder's parent is
        // the wave.
        SZombieFly fly = all.OfType<SZombieFly>().First(z => z.transform.parent.parent.name == "Wave1");
        Transform holder = fly.transform.parent;
        float ground = GameHost.Find("PoliceTape").transform.position.y;
        Host.Wait(1.6f);
        // Within 1.6 s the holder reaches PoliceTape's height to three decimals, with SZombieFly,
        // the NavMeshAgent and running all on.
        Assert.Equal(ground, holder.position.y, 3);
        Assert.True(fly.enabled && holder.GetComponent<NavMeshAgent>().enabled && fly.IsRunning);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HeadKillBurstsTheHeadWhereTheZombieStood()
    {
        SZombie[] all = Battle(3);
        SZombie walker = Named(all, "Businessman"), flyer = all.OfType<SZombieFly>().First();
        // A wave that stands off the panel's origin.
        walker.transform.parent.localPosition = new Vector3(4, 1, -3);
        foreach (SZombie z in new[] { walker, flyer })
            z.GetComponent<ZombieControl>().Hurt(40, z.GetMuscle(true));

        // Under a wave the burst goes to the zombie panel, else beside the zombie (the flyer's holder).
        Transform burst = GameHost.Find("zombiePanel").transform.Find("effects_HeadShot_03(Clone)");
        // For a zombie under a wave, the burst lands 2.3 above the walker's world position.
        Assert.True(walker.transform.position + new Vector3(0, 2.3f, 0) == burst.position);
        Assert.NotNull(flyer.transform.parent.Find("effects_HeadShot_03(Clone)"));
        int shown = Enumerable.Range(1, 4).Count(i => burst.Find("effect/Head_0" + i).gameObject.activeSelf);
        // Two to four of the four fragments show. Head_02 always shows, with its BoxCollider
        // disabled.
        Assert.InRange(shown, 2, 4);
        Assert.True(burst.Find("effect/Head_02").gameObject.activeSelf);
        Assert.False(burst.Find("effect/Head_02").GetComponent<BoxCollider>().enabled);

        // A second effect hangs under the walker's Neck_jnt, with both of its child effects
        // active.
        Transform neck = Under(walker.transform, "effects_HeadShot_02(Clone)").parent;
        Assert.Equal("Neck_jnt", neck.name);
        Assert.True(neck.Find("effect1/effect").gameObject.activeSelf && neck.Find("effect2/effect").gameObject.activeSelf);

        Vector3 start = burst.Find("effect/Head_01").localPosition;
        // After 0.75 s, Head_01 has moved within the burst.
        Host.Wait(0.75f);
        Vector3 flying = burst.Find("effect/Head_01").localPosition;
        Assert.NotEqual(start, flying);
        // Fragments jump in the burst's own space, to at most 5 from it sideways.
        Assert.True(Mathf.Abs(flying.x) <= 5 && Mathf.Abs(flying.z) <= 5);
        // Gone 3 s after the kill, or with the zombie before that.
        Host.Wait(2.35f);
        // 0.75 + 2.35 = 3.1 s after the kill, the burst and the walker are both destroyed; Unity's
        // overloaded == makes destroyed objects equal null.
        Assert.True(burst == null && walker == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HitShowsItsNumberAboveTheJointThenGoes()
    {
        SZombie z = Battle(1)[0];
        SZombieMuscle body = z.GetMuscle(false);
        z.GetComponent<ZombieControl>().Hurt(7, body);
        // A body hit spawns a HurtImage TextMesh showing the damage, with font size 30, some
        // green, and placed 1.5 above the joint. It is gone by 0.9 s.
        TextMesh num = GameHost.Find("HurtImage(Clone)").GetComponent<TextMesh>();
        Assert.Equal("7", num.text);
        Assert.Equal(30, num.fontSize);
        Assert.True(num.color.g > 0);
        Assert.Equal(body.transform.position.y + 1.5f, num.transform.position.y, 3);
        Host.Wait(0.9f);
        Assert.True(num == null);

        // A head hit: bigger, red.
        z.GetComponent<ZombieControl>().Hurt(5, z.GetMuscle(true));
        num = GameHost.Find("HurtImage(Clone)").GetComponent<TextMesh>();
        Assert.Equal("5", num.text);
        // Head hits use font size 50 and a red colour with no green.
        Assert.Equal(50, num.fontSize);
        Assert.True(num.color.r > 0 && num.color.g == 0);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ZonesMakeInvincibleAndSpeedUpWhileInside()
    {
        SZombie z = Battle(1)[0];
        ZombieData d = z.GetComponent<ZombieData>();
        NavMeshAgent agent = z.GetComponent<NavMeshAgent>();
        string spine = "\"zombiePanel/Wave1/SA_Zombie_Businessman(Clone)/" + Spine + "\"";
        string hips = "zombiePanel/Wave1/SA_Zombie_Businessman(Clone)/SA_Character/Hips_jnt";

        // Both triggers are sent with the spine joint as the entering collider.
        GameHost.Exec("send InvincibleZone OnTriggerEnter " + spine, "send SpeedUpZone OnTriggerEnter " + spine, "wait 0.1");
        z.GetComponent<ZombieControl>().Hurt(30, z.GetMuscle(false));
        // Inside the invincible zone, 30 damage leaves Hp at 100. Inside the speed zone, the agent
        // runs at twice ZombieData.Speed.
        Assert.Equal(100, d.Hp);
        Assert.Equal((float)d.Speed * 2, agent.speed, 4);

        // A collider not tagged Enemy changes nothing.
        GameHost.Exec("send InvincibleZone OnTriggerExit " + hips, "send SpeedUpZone OnTriggerExit " + hips, "wait 0.1");
        Assert.Equal((float)d.Speed * 2, agent.speed, 4);

        // Exiting with the spine collider ends both effects: the same hit takes Hp from 100 to 70,
        // and the agent returns to its normal speed.
        GameHost.Exec("send InvincibleZone OnTriggerExit " + spine, "send SpeedUpZone OnTriggerExit " + spine, "wait 0.1");
        z.GetComponent<ZombieControl>().Hurt(30, z.GetMuscle(false));
        Assert.Equal(70, d.Hp);
        Assert.Equal((float)d.Speed, agent.speed, 4);
        Assert.Empty(EngineLoop.Errors);
    }
}
