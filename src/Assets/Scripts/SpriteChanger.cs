/*
 * Holds hole sprites, indexed by hole level minus one, and tree sprites.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour
{
    public Sprite[] HoleLevel = new Sprite[3];
    public Sprite GreenTree;
    public Sprite RedTree;

    private void Awake()
    {
        
    }
}
