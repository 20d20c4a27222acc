/*
 * Exposes a public, serializable Sprite array and has no behaviour of its own.
 */
using UnityEngine;
using QuestionManager;

public class ContainerSprite : MonoBehaviour {
    public Sprite[] PackSprite;	
}
