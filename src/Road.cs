/*
 * Builds the track piece by piece. Each CreateNewRoadPart call rolls a number from 0 to 399 and
 * appends a straight tile, a fork with a trap on one branch, or a chest tile, placed in diagonal
 * steps of offset from lastPos. Every spawned piece is recorded in roads. InstantiateBiggerWay
 * later walks that list while an item countdown runs and fills empty diagonal neighbours with
 * animated extra tiles, using a vertical physics probe so it does not stack tiles on existing
 * road.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Road : MonoBehaviour
{

    public GameObject TrapPrefab, RoadPrefab, ChestPrefab, BiggerWayRoadPart;
    /// <summary>
    /// The tile the next piece attaches to; every branch of CreateNewRoadPart reads it and then
    /// moves it.
    /// </summary>
    public Vector3 lastPos;

    /// <summary>
    /// Step applied to both x and z: 0.707 on each axis is a diagonal move of about 1 unit,
    /// matching the 45-degree tile rotation.
    /// </summary>
    public float offset = 0.707f;

    /// <summary>
    /// Temporary endpoints of the two fork layouts, copied back into lastPos after the trap is
    /// placed.
    /// </summary>
    private Vector3 lastPos2, lastPos3;

    public List<GameObject> roads;

    public List<GameObject> BiggerWayRoads;

    private Animator animRoad;

    private int RoadCount;

    public int i, ii;

    public bool isBuilded;

    public LayerMask whatIsRoad;

    private bool alreadyshowedFirstChest;

    public void CreateNewRoadPart()
    {
        // The integer Range excludes its upper bound, so rolls run from 0 to 399, and the branches
        // below split this range.
        int randomValue = Random.Range(0, 400);
        Vector3 spawnPos = Vector3.zero;

        // Until the FirstChest pref is set, a roll of 0 to 40 places the first chest once per Road
        // instance. That roll also enters the straight branch below, so a road tile follows the
        // chest.
        if (PlayerPrefs.GetInt("FirstChest") == 0)
        {
            if (randomValue <= 40 && !alreadyshowedFirstChest)
            {
                SpawnChestPart(spawnPos);
                alreadyshowedFirstChest = true;
            }
        }


        // Rolls 0 to 249 step right (+x), and rolls 0 to 64 also activate the tile's nested child
        // object.
        if (randomValue < 250)
        {
            spawnPos = new Vector3(lastPos.x + offset, lastPos.y, lastPos.z + offset);
            GameObject road = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
            roads.Add(road);
            lastPos = road.transform.position;

            RoadCount++;

            if (randomValue < 65)
            {
                road.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }

        }
        else if (randomValue > 200 && randomValue < 370)
        {
            // Reached for rolls 250 to 369, since lower rolls took the branch above; this branch
            // steps left (-x).
            spawnPos = new Vector3(lastPos.x - offset, lastPos.y, lastPos.z + offset);
            GameObject road = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
            roads.Add(road);
            lastPos = road.transform.position;

            RoadCount++;

            if (randomValue < 65)
            {
                road.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }

        }
        else if (randomValue > 370 && randomValue < 398)
        {
            // Gives 1 or 2, choosing one of two fork layouts for rolls 371 to 397.
            int rand = Random.Range(1, 3);

            // Layout 1, starting from lastPos L: a tile at L+(-o,o) and tiles at L+(o,o) and
            // L+(2o,2o). The trap goes beside the first tile at L+(0,2o), and building continues
            // from L+(2o,2o). With o=0.707 and L at the origin, the trap lands at (0,1.414) and
            // the next piece starts from (1.414,1.414).
            if (rand == 1)
            {
                spawnPos = new Vector3(lastPos.x - offset, lastPos.y, lastPos.z + offset);
                GameObject road1 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road1);
                RoadCount++;

                spawnPos = new Vector3(lastPos.x + offset, lastPos.y, lastPos.z + offset);
                GameObject road2 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road2);
                lastPos = road2.transform.position;
                RoadCount++;

                spawnPos = new Vector3(lastPos.x + offset, lastPos.y, lastPos.z + offset);
                GameObject road3 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road3);

                lastPos = road1.transform.position;
                lastPos3 = road3.transform.position;
                RoadCount++;

            }
            else if (rand == 2)
            {
                // Layout 2 places tiles at L+(-o,o), L+(0,2o), L+(-2o,2o) and L+(-3o,3o); the trap
                // sits at L+(-o,3o), and building continues from the last tile.
                spawnPos = new Vector3(lastPos.x - offset, lastPos.y, lastPos.z + offset);
                GameObject road1 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road1);
                RoadCount++;

                lastPos = road1.transform.position;
                spawnPos = new Vector3(lastPos.x + offset, lastPos.y, lastPos.z + offset);
                GameObject road2 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road2);
                RoadCount++;

                spawnPos = new Vector3(lastPos.x - offset, lastPos.y, lastPos.z + offset);
                GameObject road3 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road3);
                lastPos = road3.transform.position;
                RoadCount++;

                spawnPos = new Vector3(lastPos.x - offset, lastPos.y, lastPos.z + offset);
                GameObject road4 = Instantiate(RoadPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
                roads.Add(road4);
                lastPos2 = road4.transform.position;

                lastPos = road3.transform.position;

                RoadCount++;
            }

            // The trap goes one step right of lastPos, which both layouts point at a tile on the
            // branch that ends here.
            spawnPos = new Vector3(lastPos.x + offset, lastPos.y, lastPos.z + offset);
            GameObject trap = Instantiate(TrapPrefab, spawnPos, Quaternion.Euler(0, 45, 0));
            roads.Add(trap);

            // Restores the endpoint of the branch left open, so later pieces extend that side.
            if (rand == 2)
            {
                lastPos = lastPos2;
            }
            else
            {
                lastPos = lastPos3;
            }

            RoadCount++;


        }
        else if (randomValue >= 398)
        {
            // Rolls 398 and 399 add a chest tile, a 2-in-400 chance.
            SpawnChestPart(spawnPos);
        }
    }


    /// <summary>
    /// Places the chest one step right of lastPos and moves lastPos onto it, so the track continues
    /// past the chest.
    /// </summary>
    private void SpawnChestPart(Vector3 spawnPos)
    {
        spawnPos = new Vector3(lastPos.x + offset, lastPos.y, lastPos.z + offset);
        GameObject road = Instantiate(ChestPrefab, spawnPos, Quaternion.Euler(0, 45, 0));

        roads.Add(road);
        lastPos = road.transform.position;

        RoadCount++;
    }

    public IEnumerator InstantiateBiggerWay()
    {
        InstantiateItems items = FindObjectOfType<InstantiateItems>();
        

        // Iterates a copy, so tiles added to roads during the waits do not break the loop and are
        // not visited.
        foreach (GameObject road in roads.ToArray())
        {
            // Destroyed tiles compare equal to null and are skipped. Once the countdown reaches
            // zero, the remaining tiles are skipped without waiting.
            if(road != null && items.currCountdownValue > 0)
            {
                SpawnRoad(-offset, offset, road);
                SpawnRoad(offset, -offset, road);
                SpawnRoad(offset, offset, road);
                SpawnRoad(-offset, -offset, road);

                yield return new WaitForSeconds(0.1f);
            }
        }
    }


    private void SpawnRoad(float offset1, float offset2, GameObject road)
    {
        // Built from localPosition, which matches the world position only while the tiles have no
        // transformed parent.
        Vector3 spawnPos = new Vector3(road.transform.localPosition.x + offset1, road.transform.localPosition.y, road.transform.localPosition.z + offset2);
        Vector3 belowCheck = new Vector3(spawnPos.x, -50, spawnPos.z);
        Vector3 aboveCheck = new Vector3(spawnPos.x, 50, spawnPos.z);

        // A 0.2-radius capsule from y=50 down to y=-50 finds any whatIsRoad collider at that x,z,
        // so a tile is only added where none exists.
        if (!Physics.CheckCapsule(aboveCheck, belowCheck, 0.2f, whatIsRoad))
        {
            // Also requires an active item effect on InstantiateItems.
            if(FindObjectOfType<InstantiateItems>().currentEffect != null)
            {
                GameObject roadobj = Instantiate(BiggerWayRoadPart, spawnPos, Quaternion.Euler(0, 45, 0));
                roadobj.transform.GetChild(0).GetComponent<Animator>().enabled = true;
                BiggerWayRoads.Add(roadobj);
            }

        }
    }

}
