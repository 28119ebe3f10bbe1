using UnityEngine;

/// <summary>
/// The on-screen part of the construction grid that the older build menus (TowerDefUI_backup,
/// TowerDefUI_revPast) and ExtraSkillsUI keep a reference to. Nothing calls it: the grid squares
/// are drawn by GridSystem and coloured by ConstructionGrid.
/// </summary>
public class ConstructionGridUI : MonoBehaviour
{
}
