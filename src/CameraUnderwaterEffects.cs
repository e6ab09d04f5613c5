/*
 * Each frame, checks the world cell 0.2 units below this camera through Generator.CameraWater and
 * turns both assigned effect components on while it holds an id from 11 to 20, off otherwise.
 */
using UnityEngine;

public class CameraUnderwaterEffects : MonoBehaviour
{
    public Generator gen;
    public MonoBehaviour blur;
    public MonoBehaviour fog;

    Transform thisTransform;
    void Start()
    {
        thisTransform = transform;
    }


    void Update()
    {
        if(gen.CameraWater(new Vector3(thisTransform.position.x, thisTransform.position.y - 0.2f, thisTransform.position.z)))
        {
            blur.enabled = true;
            fog.enabled = true;
        }
        else
        {
            blur.enabled = false;
            fog.enabled = false;
        }
    }


}
