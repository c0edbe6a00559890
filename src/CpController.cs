using UnityEngine;

/// <summary>
/// Each level's checkpoints are its children in driving order; the last one is the finish line.
/// </summary>
public class CpController : MonoBehaviour
{
    public GameController gameController;
    public Transform[] levels;

    private int curLevel;
    private int count;

    /// <summary>
    /// Shows that level's checkpoints only and points the car at its first one.
    /// </summary>
    public void SetLevel(int level)
    {
        curLevel = level;
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].gameObject.SetActive(i == level);
        }
        gameController.SetLookAtPoint(levels[level].GetChild(0));
    }

    /// <summary>
    /// Only the next checkpoint of the level counts.
    /// </summary>
    public void CheckpointPassed(Transform checkpoint)
    {
        Transform level = levels[curLevel];
        if (count >= level.childCount || level.GetChild(count) != checkpoint)
        {
            return;
        }
        count++;
        if (count == level.childCount)
        {
            gameController.FinishLineTriggered(count.ToString());
        }
        else
        {
            gameController.SetResetPoint(checkpoint);
            gameController.SetLookAtPoint(level.GetChild(count));
            gameController.CheckpointTriggered(count.ToString());
        }
    }
}
