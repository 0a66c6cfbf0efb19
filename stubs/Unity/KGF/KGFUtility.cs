// Stand-in for the KGF plug-in's KGFUtility (not shipped): the one helper the game calls.
using UnityEngine;

public static partial class KGFUtility
{
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.layer = layer;
    }
}
