using plarformerbillder.controllers;
using UnityEngine;

/// <summary>
/// Marker component; ggColide checks for it to treat the object as a health pickup.
/// </summary>
public class Health : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
