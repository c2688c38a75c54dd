/*
 * Singleton, set in Start, whose collision handler only prints "game over".
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {

    public static GameLogic instance;

    void Start()
    {
        instance = this;
    }

    public void collision()
    {
        print("game over");
    }
}
