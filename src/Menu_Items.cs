/*
 * Menu that only runs MenuController's base open behaviour.
 */
using UnityEngine;

public class Menu_Items : MenuController
{
    protected override void FOpenMenu()
    {
        base.FOpenMenu();
    }
}
