/*
 * Holds the animation and the two transforms a section positions when showing a character.
 */
using UnityEngine;

public class DoggopediaImage_Character : MonoBehaviour
{
    public UIAdvancedImageSequence sequence;
    public Transform characterContainer;
    public Transform spriteContainer;
}
