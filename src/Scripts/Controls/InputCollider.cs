using UnityEngine;
using System.Collections.Generic;

public class InputCollider : MonoBehaviour
{

    /// <summary>
    /// Static, so every InputCollider shares it, and each Start replaces it with a new list.
    /// </summary>
    public static List<Planet> planetsSelected= new List<Planet>();


    // Use this for initialization
    void Start()
    {

        planetsSelected = new List<Planet>();
    }

    private void OnTriggerEnter(Collider collisionInfo)
    {
        //check this is a planet
        if (collisionInfo.gameObject.GetComponent<Planet>() != null)
        {
            //Add to list of planets colliding with the finger trigger
            planetsSelected.Add(collisionInfo.gameObject.GetComponent<Planet>());
        }

    }

    /// <summary>
    /// Remove drops one matching entry, so every enter and exit pair balances even if a planet is
    /// listed twice.
    /// </summary>
    private void OnTriggerExit(Collider collisionInfo)
    {
        //check this is a planet
        if (collisionInfo.gameObject.GetComponent<Planet>() != null)
        {
            //Remove from list of planets colliding with the finger trigger
            planetsSelected.Remove(collisionInfo.gameObject.GetComponent<Planet>());
        }
    }
}
