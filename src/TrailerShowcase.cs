/*
 * After Space is pressed, cycles through the listed objects every 0.4 seconds and keeps only one
 * of them active at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrailerShowcase : MonoBehaviour
{
    public List<GameObject> gameObjects;
    private int index = 0;
    public bool started = false;

    float timerMax = 0.4f;
    float timer = 0.4f;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            started = true;
        }
        if (!started)
        {
            return;
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            timer = timerMax;
            // The index advances before use, so with three objects the first one shown is index 1,
            // then 2, then 0. Until the first switch, the objects keep their scene state.
            index++;
            index %= gameObjects.Count;
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (index == i)
                {
                    gameObjects[i].SetActive(true);
                }
                else
                {
                    gameObjects[i].SetActive(false);
                }
            }
        }
    }
}
