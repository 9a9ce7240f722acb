/*
 * Streams pooled floor tiles as the player runs. Restart returns all tiles and places the first
 * one at leftDownCorner. Update adds at most one tile per frame behind the last until floorReserve
 * tiles exist. It returns the oldest tile once the second tile's end is left of the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FloorSpawner : MonoBehaviour {

    [SerializeField]
    private Vector2 leftDownCorner;
    [SerializeField]
    private int floorReserve;


    [SerializeField]
    private ObjectsContainer floorContainer;
    private Transform player;

    private List<Floor> floors;
    private bool working = false;

    public void Init(Transform player) {
        this.player = player;
        floorContainer.Init();
        floors = new List<Floor>();
        Restart();
    }

    public void Restart() {
        ClearLevel();
        SpawnStart();
        working = true;
    }

    private void ClearLevel() {
        floorContainer.Restart();
        floors.Clear();
    }

    private void SpawnStart() {
        Floor firstFloor = floorContainer.GetNextObject<Floor>();
        firstFloor.gameObject.SetActive(true);
        firstFloor.Init(leftDownCorner);
        firstFloor.SetAsFirst();
        floors.Add(firstFloor);
    }

    private void SpawnNext() {
        Floor floor = floorContainer.GetNextObject<Floor>();
        floor.gameObject.SetActive(true);
        floor.Init(leftDownCorner);
        floor.SetBehind(floors[floors.Count - 1]);
        floors.Add(floor);
    }

    private void RemoveFirstNode() {
        Floor floorToRemove = floors[0];
        // Hands the tile back to the container for reuse rather than destroying it.
        floorContainer.EndUsing(floorToRemove.transform);
        floors.RemoveAt(0);
    }


    private void Update() {
        if (working) {
            // Adds only one tile per frame, so a large reserve fills over several frames.
            if (floors.Count < floorReserve) {
                SpawnNext();
            }
            // Uses floors[1], so the first tile stays until the player passes the next one.
            // floorReserve must be at least 2 for this index to exist.
            if (floors[1].GetEndPoint() < player.position.x) {
                RemoveFirstNode();
            }
        }
    }

}
