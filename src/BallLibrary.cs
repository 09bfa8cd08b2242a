/*
 * Holds an inspector-set array of ball components and looks one up by name.
 */
using UnityEngine;

public class BallLibrary : MonoBehaviour
{
    public BallInfo[] availableBalls;

    public BallInfo GetBallByName(string name)
    {
        // Compares the GameObject name, not ballID; the first match wins, and a miss logs a
        // warning and returns null.
        for (int index = 0; index < availableBalls.Length; index++)
        {
            if (availableBalls[index].name == name)
            {
                return availableBalls[index];
            }
        }

        Debug.LogWarning("No Block found for name: " + name);
        return null;
    }

}
