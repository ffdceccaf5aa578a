/*
 * An empty component: Start and Update do nothing, so attaching it adds no behaviour.
 */
using UnityEngine;

public class Level1 : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
