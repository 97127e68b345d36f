// Stands in for the game's Rope (the bent line a tongue follows): its positions.
using System.Collections.Generic;
using UnityEngine;

public partial class Rope
{
    public List<Vector2> positions = new List<Vector2>();
    public int TotalPositions => positions.Count;
    public Vector2 GetPosition(int index) => positions[index];
}
