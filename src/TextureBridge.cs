/*
 * Exposes a UITexture field that other components can reach.
 */
using UnityEngine;

public class TextureBridge : MonoBehaviour
{
    public UITexture texture;
}
