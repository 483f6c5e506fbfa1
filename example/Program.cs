/*
 * Builds the scene, prints how many weapons each player's copy has and how many children theirs
 * keeps, then holds the trigger with the shotgun, test gun and rocket launcher in turn, printing
 * both healths and our velocity after each, and last counts rockets still alive.
 */
using UnityEngine;

var s = Scene.Build();
Console.WriteLine($"100 ms on, their weapons {Engine.Active<Weapon>().Count(w => w.gameObject == s.other)}, models {s.other.transform.Cast<Transform>().Count()}; ours {Engine.Active<Weapon>().Count(w => w.gameObject == s.local)}");
void Hold(Weapon weapon, float pitch, int frames)
{
    (Weapon.equipped, Input.held, PlayerCamera.inst.transform.eulerAngles) = (weapon.weaponSlot, true, new Vector3(pitch, 0, 0));
    weapon.EQUIP();
    Engine.Frames(frames, true);
    Input.held = false;
    Console.WriteLine($"{weapon.GetType().Name}: their health {Scene.Health(s.other)}, ours {Scene.Health(s.local)}, our velocity {PlayerMovement.inst.velocity}");
}
Hold(s.local.GetComponent<Shotgun>(), 0, 30);
Hold(s.local.GetComponent<Test_Gun>(), 0, 30);
var launcher = s.local.GetComponent<RocketLauncher>();
// Pitch 90 turns the camera's forward straight down.
Hold(launcher, 90, 20);
Engine.Frames(90, true);
Hold(launcher, 0, 30);
Engine.Frames(80, true);
Console.WriteLine($"A second on, rockets left: {Engine.Active<Rocket>().Count}");
