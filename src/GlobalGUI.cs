/*
 * Holds inspector-assigned references to three loading screens, a cheat mask and a grayscale
 * material.
 */
using UnityEngine;

public class GlobalGUI : SingletonMono<GlobalGUI>
{
    public LoadBattle loadBattle;
    public LoadMainMenu loadMainMenu;
    public LoadUIView loadUIView;
    public GameObject cheatMask;
    public Material GrayscaleMaterial;
}
