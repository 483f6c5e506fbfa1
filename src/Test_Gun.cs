/*
 * A placeholder weapon that builds its model as a hidden child at a configured local pose when it
 * wakes. It shows the model only while equipped, and firing just logs and starts the one-second
 * cooldown.
 */
using UnityEngine;

public class Test_Gun : Weapon
{
    public GameObject modelPrefab;
    [HideInInspector] public GameObject modelReference;

    public Vector3 localPosition;
    public Vector3 eulers;

    public override float WeaponCooldown => 1f;

    public override void WeaponAwake()
    {
        base.WeaponAwake();

        // Built only on the owning client, because WeaponAwake runs only after the base Awake's
        // authority check.
        modelReference = Instantiate(modelPrefab, transform);
        modelReference.transform.localPosition = localPosition;
        modelReference.transform.localEulerAngles = eulers;

        modelReference.SetActive(false);
    }

    public override void FIRE1()
    {
        base.FIRE1();

        Debug.Log("BAM!");
    }

    public override void EQUIP()
    {
        base.EQUIP();
        modelReference.SetActive(true);
    }

    public override void UNEQUIP()
    {
        base.UNEQUIP();
        modelReference.SetActive(false);
    }
}
