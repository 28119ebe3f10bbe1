using UnityEngine;

/// <summary>
/// A grid square's button of the build menus (TowerDefUI keeps the selected one). Nothing calls it:
/// the menus are opened on the player's square by CharacterGameModeController.
/// </summary>
public class TowerDefGridButton : MonoBehaviour
{
}
