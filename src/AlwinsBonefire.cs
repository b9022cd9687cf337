using UnityEngine;

/// <summary>
/// Empty component; it only gives the bonfire object a script slot.
/// </summary>
public class AlwinsBonefire : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
