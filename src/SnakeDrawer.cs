using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

/// <summary>
/// Draws the snake's trail as a line through the history, and at a crash breaks it into Snake
/// pieces spread along the trail.
/// </summary>
public class SnakeDrawer : MonoBehaviour
{
    public Material lineMaterial;
    public float lineWidth = 0.3f;
    public GameObject snakePiecePrefab;
    public int pieceCount = 10;

    private VectorLine line;
    private List<Snake> pieces = new List<Snake>();

    public void initSpecialSnake()
    {
        line = new VectorLine("snake", new List<Vector3>(), lineMaterial, RoadManager.unitsToPixels(lineWidth), LineType.Continuous, Joins.Weld);
        for (int i = 0; i < pieceCount; i++)
        {
            GameObject piece = (GameObject)Instantiate(snakePiecePrefab, Vector3.zero, Quaternion.identity);
            piece.transform.parent = transform;
            pieces.Add(piece.GetComponent<Snake>());
        }
    }

    public void drawSnake(List<Vector3> history)
    {
        line.points3.Clear();
        line.points3.AddRange(history);
        line.Draw3D();
    }

    /// <summary>
    /// Copies the trail into historyDeath, hides the line and starts one piece at each of
    /// pieceCount evenly spaced trail points.
    /// </summary>
    public void drawSpecialSnake(List<Vector3> historyDeath, List<Vector3> history, float angle)
    {
        historyDeath.AddRange(history);
        line.points3.Clear();
        line.Draw3D();
        for (int i = 0; i < pieces.Count; i++)
        {
            pieces[i].transform.position = historyDeath[i * (historyDeath.Count - 1) / (pieces.Count - 1)];
            pieces[i].Init(angle);
        }
    }

    public void clearSnake()
    {
        line.points3.Clear();
        line.Draw3D();
        foreach (Snake piece in pieces)
            piece.centerSprite.SetActive(false);
    }
}
