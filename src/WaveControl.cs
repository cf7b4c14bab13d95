using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using LitJson;
using Assets;

/// <summary>
/// On the zombiePanel (Wave1 to Wave3): makes the level's zombies from SceneInfoManager and sends
/// the waves in turn, each once the one before is cleared.
/// </summary>
public class WaveControl : MonoBehaviour
{
    private List<SZombie> allZombies = new List<SZombie>();

    public IEnumerator StartNextWave()
    {
        JsonData waves = SceneInfoManager.Instance.GetLevelWaves(GameDataManager.Instance.Level);
        JsonData actors = JsonMapper.ToObject((Resources.Load("datas/Actors") as TextAsset).text);
        Vector3 tapePos = GameObject.Find("PoliceTape").transform.position;
        List<SZombie>[] waveZombies = new List<SZombie>[waves.Count];
        for (int w = 0; w < waves.Count; w++)
        {
            waveZombies[w] = new List<SZombie>();
            JsonData ids = waves[w]["Zombies"];
            for (int i = 0; i < ids.Count; i++)
            {
                // In front of the tape, spread sideways; later waves wait further back.
                Vector3 pos = tapePos + new Vector3((i - (ids.Count - 1) / 2f) * 3f, 0, 20 + 5 * w);
                string id = (string)ids[i];
                waveZombies[w].Add(CreateZombie(id, actors[id], transform.Find("Wave" + (w + 1)), pos));
            }
        }
        HUD.instance.InitAllEnemy();

        GameControl gameControl = GameObject.Find("GameControl").GetComponent<GameControl>();
        for (int w = 0; w < waves.Count; w++)
        {
            if (waves[w].ContainsKey("Boss") && (bool)waves[w]["Boss"])
            {
                HUD.instance.BossWarning();
            }
            foreach (SZombie zombie in waveZombies[w])
            {
                // The air strike may have killed it while it waited.
                if (!zombie.IsDead)
                {
                    zombie.GetComponent<ZombieControl>().StartRun();
                }
            }
            while (gameControl.GetZombieCount(w + 1) > 0)
            {
                yield return null;
            }
        }
    }

    private SZombie CreateZombie(string id, JsonData actor, Transform wave, Vector3 pos)
    {
        int type = (int)actor["Type"];
        GameObject zombie = (GameObject)Instantiate(Resources.Load("avatars/" + (string)actor["Prefab"]));
        if (type == (int)ActorType.Fly)
        {
            // A flyer waits 20 units up under a holder that carries its NavMeshAgent.
            GameObject holder = new GameObject("FlyHolder");
            holder.AddComponent<NavMeshAgent>();
            holder.transform.SetParent(wave);
            holder.transform.position = pos + new Vector3(0, 20, 0);
            zombie.transform.SetParent(holder.transform);
            zombie.transform.localPosition = Vector3.zero;
        }
        else
        {
            zombie.transform.SetParent(wave);
            zombie.transform.position = pos;
        }
        ZombieData zombieData = zombie.GetComponent<ZombieData>();
        zombieData.InitZombieDataById(id);
        zombieData.SetActorType(type);

        SZombie behaviour;
        if (type == (int)ActorType.Fly)
        {
            behaviour = zombie.GetComponent<SZombieFly>();
        }
        else if (type == (int)ActorType.Bomb)
        {
            behaviour = zombie.GetComponent<SZombieBomb>();
        }
        else
        {
            behaviour = zombie.GetComponent<SZombie>();
        }
        allZombies.Add(behaviour);
        return behaviour;
    }

    public List<SZombie> GetLivingZombies()
    {
        List<SZombie> living = new List<SZombie>();
        foreach (SZombie zombie in allZombies)
        {
            // Dead ones stay listed until destroyed.
            if (zombie != null && !zombie.IsDead)
            {
                living.Add(zombie);
            }
        }
        return living;
    }

    /// <summary>
    /// After the player's revive every living zombie is stunned for 3 s.
    /// </summary>
    public void AllZombieYunXuan()
    {
        foreach (SZombie zombie in GetLivingZombies())
        {
            zombie.YunXuan(3f);
        }
    }
}
