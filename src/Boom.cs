/*
 * Gives a public method that destroys this object's own GameObject.
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
    //销毁自身
    public void DestorySelf()
    {
        Destroy (gameObject);
    }
}
