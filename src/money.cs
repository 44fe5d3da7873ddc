using UnityEngine;

public class money : MonoBehaviour
{

    /// <summary>
    /// The amount ggColide credits when this coin is collected.
    /// </summary>
    public int count = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
