/*
 * Main menu that adds nothing to MenuController's base open behaviour.
 */
using UnityEngine;
using Quadavik.SaveSystem;

public class Menu_Main : MenuController
{
    public void ShowDescriptionText()
    {
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
    }
}
