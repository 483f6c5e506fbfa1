using Mirror;
using UnityEngine;

/// <summary>
/// Holds no state; Start and Update have empty bodies.
/// </summary>
public class WeaponVisuals : NetworkBehaviour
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
